/*
 * Holds one conversation line: its text, the OIDs of a fast-forward line, the next line and the
 * next conversation, a silent flag, voice-over file and volume, plus pre-command, post-command and
 * answer lists. Initialize does nothing and does not reach the nested lists.
 */
using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CLineXml
	{
		public CLineXml()
		{

		}

		public void Initialize()
		{
		}

		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sText")]
		public String m_sText;

		[XmlElement("m_iFastForwardLineOID")]
		public int m_iFastForwardLineOID;

		[XmlElement("m_iNextLineOID")]
		public int m_iNextLineOID;

		[XmlElement("m_iNextConversationOID")]
		public int m_iNextConversationOID;
		
		[XmlElement("m_bSilent")]
		public bool m_bSilent;

		/// <summary>
		/// Starts as String.Empty, so a line whose XML lacks this element holds an empty string
		/// rather than null.
		/// </summary>
		[XmlElement("m_sVoiceOverFileName")]
		public string m_sVoiceOverFileName = String.Empty;

		/// <summary>
		/// Defaults to 80 when the element is missing; nothing here limits the value to a range.
		/// </summary>
		[XmlElement("m_iVoiceOverVolume")]
		public int m_iVoiceOverVolume = 80;
		

		[XmlArray("m_pCPreCommandXmlList")]
		[XmlArrayItem("Item")]
		public List<CCommandXml> m_pCPreCommandXmlList = new List<CCommandXml>();

		[XmlArray("m_pCPostCommandXmlList")]
		[XmlArrayItem("Item")]
		public List<CCommandXml> m_pCPostCommandXmlList = new List<CCommandXml>();

		[XmlArray("m_pCAnswerXmlList")]
		[XmlArrayItem("Item")]
		public List<CAnswerXml> m_pCAnswerXmlList = new List<CAnswerXml>();
	}
}
