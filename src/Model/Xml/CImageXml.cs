/*
 * Names an image, its sprite sheet and its file, and carries a list of circles read from Item
 * elements. Initialize does nothing, so the circles are used exactly as deserialized.
 */
using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CImageXml
	{
		public CImageXml()
		{

		}
		public void Initialize()
		{

		}

		[XmlElement("m_iOID")]
		public int m_iOID;

		[XmlElement("m_sName")]
		public String m_sName;

		[XmlElement("m_pSpriteSheetEnum")]
		public SpriteSheetEnum m_pSpriteSheetEnum;

		[XmlElement("m_sFileName")]
		public String m_sFileName;

		[XmlArray("m_pCCircleXmlList")]
		[XmlArrayItem("Item")]
		public List<CCircleXml> m_pCCircleXmlList = new List<CCircleXml>();
	}
}
