/*
 * Represents a place on a map. It has an OID, a name, a lock value, a position, rotation and
 * scale, connections to other locations, and a list of stages of which one is active. The active
 * stage is chosen by OID through ActiveStage, and the next and previous lookups order stages by
 * OID. Update adds the frame's Time.deltaTime to a private elapsed-time total that no member
 * exposes.
 */
using System;
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	public class 
		CLocation
	{		
		int							m_iOID						= 0;
		/// <summary>
		/// An int rather than a bool, so it can hold values other than 0 and 1.
		/// </summary>
		int							m_iLocked					= 0;
		string						m_sName						= string.Empty;
		float						m_fRotation					= 0;
		/// <summary>
		/// Holds a stage OID, not a list index; it starts as 1, so a location without a stage of
		/// OID 1 has no active stage until this is changed.
		/// </summary>
		int							m_iActiveStage				= 1;
		Vector2						m_vecPosition				= new Vector2();
		/// <summary>
		/// Defaults to (0, 0), so a location whose scale is never set has zero scale.
		/// </summary>
		Vector2						m_vecScale					= new Vector2();
		
		TimeSpan					m_pElapsedTime				= TimeSpan.Zero;
		
		List<CLocation>				m_pCConnectedLocationList	= new List<CLocation>();
		List<CStage>				m_pCStageList				= new List<CStage>();
		
		public
			CLocation()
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
		
		public int
			ActiveStage
		{
			get { return m_iActiveStage; }
			set { m_iActiveStage = value; }
		}
		
		public string 
			Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}
        
        public int 
			Locked
        {
            get { return m_iLocked; }
            set { m_iLocked = value; }
        }
        
        /// <summary>
        /// Vector2 is a struct, so the getter returns a copy. Changing a component means assigning
        /// a whole new vector to the property.
        /// </summary>
        public Vector2
			Position
		{
			get { return m_vecPosition; }
			set { m_vecPosition = value; }
		}
		
		public float
			Rotation
		{
			get { return m_fRotation; }
			set { m_fRotation = value; }
		}
		
		public Vector2
			Scale
		{
			get { return m_vecScale; }
			set { m_vecScale = value; }
		}
        
		public List<CStage>
			StageList
		{
			get { return m_pCStageList; }
			set { m_pCStageList = value; }
		}
		
		public List<CLocation>
			ConnectedLocationList
		{
			get { return m_pCConnectedLocationList; }
			set { m_pCConnectedLocationList = value; }
		}
		
		/// <summary>
		/// Looks up the stage whose OID equals ActiveStage and returns null if none matches. The
		/// first match in list order wins.
		/// </summary>
		public CStage
			GetActiveStage()
		{
			CStage pCStage = null;
			
			foreach (CStage pStage in m_pCStageList)
	        {
	            if (pStage.OID == m_iActiveStage)
	            {
	            	pCStage = pStage;
	            	break;
	            }
	        }
	        
	        return pCStage;
		}
		
		public CStage 
			GetStageByOID(int iOID)
		{
			CStage pCStage = null;
			
			foreach (CStage pStage in m_pCStageList)
	        {
	            if (pStage.OID == iOID)
	            {
	            	pCStage = pStage;
	            	break;
	            }
	        }
	        
	        return pCStage;
		}
		
		/// <summary>
		/// Smallest stage OID strictly greater than iOID, or null. With stages 1, 2 and 3, an input
		/// of 1 gives 2.
		/// </summary>
		public CStage
			FindNextStage(int iOID)
		{
			CStage pNextStage = null;
			
			foreach (CStage pCStage in m_pCStageList)
	        {
	            if (pCStage.OID > iOID)
	            {
		            if (pNextStage == null || pCStage.OID < pNextStage.OID)
		            {
		                pNextStage = pCStage;		
		            }
	            }
	        }
	        
	        return pNextStage;
		}
		
		/// <summary>
		/// Largest stage OID strictly below iOID, or null. With stages 1, 2 and 3, an input of 1
		/// gives null.
		/// </summary>
		public CStage
			FindPreviousStage(int iOID)
		{
			CStage pPrevStage = null;
			
			foreach (CStage pCStage in m_pCStageList)
	        {
	            if (pCStage.OID < iOID)
	            {
		            if (pPrevStage == null || pCStage.OID > pPrevStage.OID)
		            {
		                pPrevStage = pCStage;		
		            }
	            }
	        }
	        
	        return pPrevStage;
		}

		/// <summary>
		/// Must run once per frame for the total to track time, because it adds that frame's
		/// Time.deltaTime converted to a TimeSpan.
		/// </summary>
		public void
			Update()
		{
			m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
		}
    }
}
