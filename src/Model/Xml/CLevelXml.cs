/*
 * Root of the level document: XmlRoot and XmlType name the top element CLevelXml, and it owns the
 * lists of images, maps, script commands, conversations and items. Initialize walks every map and
 * calls Initialize on each of its locations. It does not reach images, conversations or commands,
 * and it skips CMapXml.Initialize itself.
 */
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	[XmlRoot("CLevelXml")]
	[XmlType("CLevelXml")]
	[XmlInclude(typeof(CImageXml))]
	public class CLevelXml
	{
		public CLevelXml()
		{
		}

		public void Initialize()
		{
			// Expects every map entry to be non-null, since a null entry would throw when its
			// location list is read.
			foreach (CMapXml mapXml in m_pCMapXmlList)
			{
				foreach (CLocationXml locationXml in mapXml.m_pCLocationXmlList)
				{
					locationXml.Initialize();
				}
			}
		}
		
		public void Dispose()
		{
		}

		[XmlArray("m_pCImageXmlList")]
		[XmlArrayItem("Item")]
		public List<CImageXml> m_pCImageXmlList = new List<CImageXml>();
		
		[XmlArray("m_pCMapXmlList")]
        [XmlArrayItem("Item")]
        public List<CMapXml> m_pCMapXmlList = new List<CMapXml>();

		[XmlArray("m_pCScriptCommandXmlList")]
        [XmlArrayItem("Item")]
        public List<CCommandXml> m_pCScriptCommandXmlList = new List<CCommandXml>();

		[XmlArray("m_pCConversationXmlList")]
		[XmlArrayItem("Item")]
		public List<CConversationXml> m_pCConversationXmlList = new List<CConversationXml>();
		
		[XmlArray("m_pCItemXmlList")]
		[XmlArrayItem("Item")]
		public List<CItemXml> m_pCItemXmlList = new List<CItemXml>();
	}
}
