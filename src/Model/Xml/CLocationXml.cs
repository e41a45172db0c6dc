/*
 * Holds a map location read from XML: an OID, name, lock value, text position and a list of
 * stages. GetPosition converts the text into a Vector2. Initialize is called for every location by
 * CLevelXml.Initialize but does nothing.
 */
using System;
using System.Globalization;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CLocationXml
	{
		public CLocationXml()
		{

		}

		public void Initialize()
		{

		}

		public Vector2 GetPosition()
		{
			// Uses the invariant culture, so "3.5 7" yields (3.5, 7) whatever the device locale.
			String[] result = m_vecPosition.Split(' ');
			return new Vector2( Single.Parse(result[0], CultureInfo.InvariantCulture), Single.Parse(result[1], CultureInfo.InvariantCulture));
		}

		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sName")]
		public String m_sName = String.Empty;

		[XmlElement("m_iLocked")]
		public int m_iLocked;

		[XmlElement("m_vecPosition")]
		public String m_vecPosition;






		[XmlArray("m_pCStageXmlList")]
		[XmlArrayItem("Item")]
		public List<CStageXml> m_pCStageXmlList = new List<CStageXml>();
	}
}
