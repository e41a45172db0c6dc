/*
 * Pairs two OIDs read from XML, linking two objects by identifier rather than by reference.
 * Initialize does nothing.
 */
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CConnectionXml
	{
		public CConnectionXml()
		{

		}


		[XmlElement("m_iOID1")]
		public int m_iOID1;

		[XmlElement("m_iOID2")]
		public int m_iOID2;
		
		public void Initialize()
		{

		}

	}
}
