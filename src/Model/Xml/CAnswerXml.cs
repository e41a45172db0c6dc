/*
 * Describes one reply choice: its text, the line or conversation it leads to, and a list of
 * commands read from Item elements.
 */
using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CAnswerXml
	{
		public CAnswerXml()
		{

		}


		[XmlElement("m_sText")]
		public String m_sText;

		[XmlElement("m_iNextLineOID")]
		public int m_iNextLineOID;

		[XmlElement("m_iNextConversationOID")]
		public int m_iNextConversationOID;

		[XmlArray("m_pCCommandXmlList")]
		[XmlArrayItem("Item")]
		public List<CCommandXml> m_pCCommandXmlList = new List<CCommandXml>();

		public void Initialize()
		{
			// The list is created by its initializer, so with no commands in the XML this loop
			// runs zero times instead of failing.
			foreach (CCommandXml pCCommandXml in m_pCCommandXmlList)
			{
				pCCommandXml.Initialize();
			}
		}
	}
}
