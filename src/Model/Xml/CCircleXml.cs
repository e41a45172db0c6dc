/*
 * Holds a circle read from XML as a text position and an integer radius, and hands them out as a
 * Vector2 and an int.
 */
using System;
using System.Globalization;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CCircleXml
	{
		public Vector2 GetPosition()
		{
			// Parses the same way as the actor position: two space-separated invariant-culture
			// floats, throwing on null or malformed text.
			String[] result = m_vecPosition.Split(' ');
			return new Vector2(Single.Parse(result[0], CultureInfo.InvariantCulture), Single.Parse(result[1], CultureInfo.InvariantCulture));
		}

		public int GetRadius()
		{
			return m_iRadius;
		}
		
		[XmlElement("m_vecPosition")]
		public String m_vecPosition;

		[XmlElement("m_iRadius")]
		public int m_iRadius;
	}
}
