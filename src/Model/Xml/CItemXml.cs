/*
 * Marks an actor as an item by holding only that actor's OID.
 */
using VELRALIX.TrailerParkKingEp2.Enumerations;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Xml
{
	public class CItemXml
	{
		public CItemXml()
		{
		}

		[XmlElement("m_iActorOID")]
		public int m_iActorOID;
	}
}
