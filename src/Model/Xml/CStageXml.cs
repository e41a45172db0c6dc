/*
 * Holds one stage of a location: its type, music name and volume, exit and entry-sound flags, the
 * actors placed in it and a list of script commands. Its element name m_pCScriptCommandList
 * differs from the level's m_pCScriptCommandXmlList, so the two must not be confused when editing
 * the XML. Initialize does nothing and does not touch the actors.
 */
using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;


namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CStageXml
	{
		public CStageXml()
		{

		}

		public void Initialize()
		{

		}


		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sName")]
		public String m_sName = string.Empty;
		
		[XmlElement("m_pStageTypeEnum")]
		public StageTypeEnum m_pStageTypeEnum;
		
		[XmlElement("m_sMusicName")]
		public String m_sMusicName;

		[XmlElement("m_iMusicVolume")]
		public int m_iMusicVolume;

		[XmlElement("m_bExitToMap")]
		public bool m_bExitToMap;

		[XmlElement("m_bExitLocked")]
		public bool m_bExitLocked;

		[XmlElement("m_bPlayEntrySound")]
		public bool m_bPlayEntrySound;

		[XmlArray("m_pCActorXmlList")]
		[XmlArrayItem("Item")]
		public List<CActorXml> m_pCActorXmlList = new List<CActorXml>();

		[XmlArray("m_pCScriptCommandList")]
        [XmlArrayItem("Item")]
        public List<CCommandXml> m_pCScriptCommandList = new List<CCommandXml>();

	}
}
