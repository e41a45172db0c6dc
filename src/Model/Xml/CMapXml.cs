/*
 * Describes one map: an OID, name and file name plus its locations and connections, each list
 * filled from Item elements. The getters return the live lists rather than copies, so any change a
 * caller makes alters the map itself. Initialize does nothing.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CMapXml
	{
		public CMapXml()
		{
		}

		public void Initialize()
		{
		}

		public List< CLocationXml > GetLocationList()
		{
			return m_pCLocationXmlList;
		}

		public List< CConnectionXml > GetConnectionList()
		{
			return m_pCConnectionXmlList;
		}

		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sName")]
		public String m_sName;

		[XmlElement("m_sFileName")]
		public String m_sFileName = string.Empty;

		[XmlArray("m_pCLocationXmlList")]
        [XmlArrayItem("Item")]
        public List<CLocationXml> m_pCLocationXmlList = new List<CLocationXml>();
	
		[XmlArray("m_pCConnectionXmlList")]
		[XmlArrayItem("Item")]
		public List<CConnectionXml> m_pCConnectionXmlList = new List<CConnectionXml>();	
	}
}
