/*
 * Holds one scripted action read from XML: an ActionType value plus two string parameters whose
 * meaning depends on that action. Initialize does nothing.
 */
using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CCommandXml
	{
		public CCommandXml()
		{

		}

		public void Initialize()
		{

		}

		[XmlElement("m_enumAction")]
		public ActionType m_enumAction;

		[XmlElement("m_sParam1")]
		public String m_sParam1;

		[XmlElement("m_sParam2")]
		public String m_sParam2;
	}
}
