/*
 * Holds one actor's fields as read by XmlSerializer, each public field mapped to the element of
 * the same name. The nullable int fields accept an xsi:nil element and stay null when it is
 * absent. Position is kept as text and becomes a Vector2 only when GetPosition is called.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CActorXml
	{
		/// <summary>
		/// C actor xml.
		/// </summary>
		public CActorXml()
		{
		}

		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sName")]
		public String m_sName;

		[XmlElement("m_bVisible")]
		public bool m_bVisible;

		[XmlElement("m_bEnabled")]
		public bool m_bEnabled;

		[XmlElement("m_vecPosition")]
		public String m_vecPosition;

		[XmlElement(ElementName = "m_iImageOID", IsNullable = true)]
		public int? m_iImageOID;

		[XmlElement(ElementName = "m_iInventoryImageOID", IsNullable = true)]
		public int? m_iInventoryImageOID;

		[XmlElement("m_iDrawOrder")]
		public int m_iDrawOrder;

		[XmlElement("m_fAngle")]
		public float m_fAngle;

		[XmlElement("m_bIsViewableAsInventory")]
		public bool m_bIsViewableAsInventory;

		[XmlElement("m_bIsPerson")]
		public bool m_bIsPerson;

		[XmlElement(ElementName = "m_iCombineGroup", IsNullable = true)]
		public int? m_iCombineGroup;

		[XmlElement("m_bIsCombineResult")]
		public bool m_bIsCombineResult;

		/// <summary>
		/// Starts at 1, so an actor whose XML lacks this element keeps that value instead of the
		/// float default of 0.
		/// </summary>
		[XmlElement("m_fScale")]
		public float m_fScale = 1;

		public void Initialize()
		{
		}

		public Vector2 GetPosition()
		{
			String[] result = m_vecPosition.Split(' ');
			// Expects two space-separated numbers with a dot decimal, so "12.5 -3" gives (12.5,
			// -3). A null string, fewer than two parts, or a doubled space (which leaves an empty
			// part) throws rather than returning a default.
			return new Vector2(Single.Parse(result[0], CultureInfo.InvariantCulture), Single.Parse(result[1], CultureInfo.InvariantCulture));
		}
	}
}
