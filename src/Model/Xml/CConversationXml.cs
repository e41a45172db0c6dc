/*
 * Holds a conversation read from XML: flags for how it starts, ends and accepts items, a lock
 * value, an ordered list of lines, and optional links to a stage type, an actor and an item actor.
 * Lines and other objects are referenced by integer OID, so resolving them is left to whoever
 * reads the data. Initialize does nothing and does not reach the lines.
 */
using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CConversationXml
	{
		public CConversationXml()
		{
		}

		public void Initialize()
		{
		}

		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sText")]
		public String m_sText;

		[XmlElement("m_bAutoStartEnabled")]
		public bool m_bAutoStartEnabled;

		[XmlElement("m_bOnClickEnabled")]
		public bool m_bOnClickEnabled;

		[XmlElement("m_bAutoExitEnabled")]
		public bool m_bAutoExitEnabled;

		[XmlElement("m_bLeaveConversationEnabled")]
		public bool m_bLeaveConversationEnabled;

		[XmlElement("m_bUseItemEnabled")]
		public bool m_bUseItemEnabled;

		[XmlElement("m_iLock")]
		public int m_iLock;

		[XmlArray("m_pCLineXmlList")]
		[XmlArrayItem("Item")]
		public List<CLineXml> m_pCLineXmlList = new List<CLineXml>();
		
		/// <summary>
		/// Nullable, so an xsi:nil or missing element leaves no stage type instead of the enum's
		/// first value.
		/// </summary>
		[XmlElement(ElementName = "m_pStageTypeEnum" , IsNullable = true)]
		public StageTypeEnum? m_pStageTypeEnum;

		[XmlElement(ElementName = "m_iActorOID" , IsNullable = true)]
		public int? m_iActorOID;

		[XmlElement(ElementName = "m_iItemActorOID" , IsNullable = true)]
		public int? m_iItemActorOID;

		[XmlElement("m_bExcludeWordCount")]
		public bool m_bExcludeWordCount;

		[XmlElement("m_bIsDisabled")]
		public bool m_bIsDisabled;
	}
}
