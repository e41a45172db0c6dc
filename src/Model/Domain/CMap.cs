/*
 * Groups locations under a map with an OID, a name and a file name. It looks locations up by exact
 * OID or by the nearest OID above or below a given value, and returns null when nothing qualifies.
 */
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{		
	public class
		CMap
	{
		/// <summary>
		/// Public field that is also wrapped by OID; both paths change the same value.
		/// </summary>
		public int m_iOID;
		public string m_sName;
		public string m_sFileName					= string.Empty;
		List<CLocation> m_pCLocationList			= new List<CLocation>();

		public
			CMap()
		{
		}

		public void
			Initialize()
		{
		}

		public int
			OID
		{
			get { return m_iOID; }
			set { m_iOID = value; }
		}
		public string
			Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}
		
		public string
			FileName
		{
			get { return m_sFileName; }
			set { m_sFileName = value; }
		}

		public List<CLocation>
			LocationList
		{
			get { return m_pCLocationList; }
			set { m_pCLocationList = value; }
		}

		/// <summary>
		/// Returns the first location in list order with this OID.
		/// </summary>
		public CLocation
			FindLocationByOID(int iOID)
		{
			foreach (CLocation pLocation in m_pCLocationList)
			{
				if (pLocation.OID == iOID)
				{
					return pLocation;
				}
			}
			return null;
		}

		/// <summary>
		/// With location OIDs 5, 8 and 12, an input of 8 gives 12, and an input of 12 gives null.
		/// </summary>
		public CLocation
			FindNextLocation(int iOID)
		{
			CLocation pNextLocation = null;

			foreach (CLocation pCLocation in m_pCLocationList)
			{
				if (pCLocation.OID > iOID)
				{
					if (pNextLocation == null || pCLocation.OID < pNextLocation.OID)
					{
						pNextLocation = pCLocation;		
					}
				}
			}
			
			return pNextLocation;
		}

		/// <summary>
		/// With location OIDs 5, 8 and 12, an input of 8 gives 5, and an input of 5 gives null.
		/// </summary>
		public CLocation
			FindPreviousLocation(int iOID)
		{
			CLocation pPrevLocation = null;

			foreach (CLocation pCLocation in m_pCLocationList)
			{
				if (pCLocation.OID < iOID)
				{
					if (pPrevLocation == null || pCLocation.OID > pPrevLocation.OID)
					{
						pPrevLocation = pCLocation;		
					}
				}
			}
			
			return pPrevLocation;
		}
	}
}
