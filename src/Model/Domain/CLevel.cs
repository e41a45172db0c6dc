/*
 * Holds the state of one loaded level: its maps, conversations, images, script commands, items,
 * bullets, robots, the player, a sheep, the big-head list and a set of scene flags that other code
 * reads and writes. Most lookups are linear scans over these lists, matching OIDs, names or
 * conversation flags, and return null when nothing matches. SetPlayer must be called before
 * Initialize, because Initialize calls Initialize on the player and adds two big heads.
 * PositionLevel and GetWordCount walk the script and the conversation lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    [Serializable]
	public class
		CLevel
	{
		/// <summary>
		/// Only set through SetPlayer; it stays null until then, and Initialize calls it directly.
		/// </summary>
		CPlayer 							m_pCPlayer;
		List<CImage>						m_pCImageList				= new List<CImage>();
		CMap								m_pSelectedMap;
		CItem								m_pSelectedItem;
		List<CMap>							m_pCMapList							= new List<CMap>();
		/// <summary>
		/// Exposed with a public setter, so a caller can swap in a different list and the level
		/// keeps that instance.
		/// </summary>
		List<Vector2>						m_vecWaypointList					= new List<Vector2>();
		/// <summary>
		/// Walked in list order by PositionLevel, which marks commands complete.
		/// </summary>
		List<CCommand>						m_pCScriptCommandList				= new List<CCommand>();
		List<CConversation>					m_pCConversationList				= new List<CConversation>();
		List<CItem>							m_pCItemList						= new List<CItem>();
		/// <summary>
		/// Starts empty; Initialize appends two reset entries, first the player's and then the
		/// actor's, so the list order is fixed by that method.
		/// </summary>
		List<CBigHead>						m_pCBigHeadList						= new List<CBigHead>();
		List<CBullet>						m_pCBulletList							= new List<CBullet>();	
		List<CRobot>						m_pCRobotList							= new List<CRobot>();	
		/// <summary>
		/// Created with the level, unlike the player, and initialized at the end of Initialize.
		/// </summary>
		CSheep								m_pCSheep							= new CSheep();	
		bool								m_bInTrailer						= false;
		bool								m_bInMenu							= false;
		/// <summary>
		/// The only scene flag that starts true; the others start false except AllowMusicToChange.
		/// </summary>
		bool								m_bIsDark							= true;
		bool								m_bIsEndOfDay						= false;
		bool								m_bIsMiniGameOpen					= false;
		bool								m_bIsInventoryOpen					= false;
		bool 								m_bIsStaticVisible					= false;
		bool								m_bAllowMusicToChange				= true;
		bool								m_bEnableExplosion					= false;
		bool								m_bEnableWhiteLight					= false;
		/// <summary>
		/// A single buffer reused for every map message, so setting a message does not allocate a
		/// new builder.
		/// </summary>
		StringBuilder						m_sbMapMessage 						= new StringBuilder(200);
		int									m_iCompletedQuestCounter			= 0;
		
		public
			CLevel()
		{
		}
		
		/// <summary>
		/// Initializes every location in every map, then every conversation, then the player, then
		/// adds two big heads and initializes the sheep. Each call appends two more big heads, so
		/// the big-head count depends on how many times this runs.
		/// </summary>
		public void
			Initialize()
		{
			foreach( CMap pMap in m_pCMapList )
			{
				foreach( CLocation pLocation in pMap.LocationList )
				{
					pLocation.Initialize();
				}				
			}

			/// Init All Conversations
			foreach( CConversation pConversation in m_pCConversationList )
			{
				pConversation.Initialize();
			}
			
			m_pCPlayer.Initialize();

			CBigHead pPlayerBighead = new CBigHead();
			pPlayerBighead.Reset();
			m_pCBigHeadList.Add( pPlayerBighead );
			CBigHead pActorBighead = new CBigHead();
			pActorBighead.Reset();
			m_pCBigHeadList.Add( pActorBighead );
			m_pCSheep.Initialize();
		}
		
		public void 
			Dispose()
		{
			// Only the map list is emptied; conversations, images, commands and the other lists
			// keep their contents.
			m_pCMapList.Clear();
		}

		public List<Vector2>
			WaypointList
		{
			get{ return m_vecWaypointList; }
			set{ m_vecWaypointList = value; }
		}
		
		public List<CCommand> 
			ScriptCommandList
		{
			get{ return m_pCScriptCommandList; }
			set{ m_pCScriptCommandList = value; }
		}

		public List<CItem> 
			ItemList
		{
			get { return m_pCItemList; }
			set { m_pCItemList = value; }
		}

		public List<CConversation> 
			ConversationList
		{
			get { return m_pCConversationList; }
			set { m_pCConversationList = value; }
		}
		
		public List<CImage>
			ImageList
		{
			get { return m_pCImageList; }
			set { m_pCImageList = value; }
		}
		
		public List<CBullet>
			BulletList
		{
			get { return m_pCBulletList; }
			set { m_pCBulletList = value; }
		}	
		
		public List<CRobot>
			RobotList
		{
			get { return m_pCRobotList; }
			set { m_pCRobotList = value; }
		}	

		public bool 
			InTrailer
		{
			get { return m_bInTrailer; }
			set { m_bInTrailer = value; }
		}

		public bool 
			InMenu
		{
			get { return m_bInMenu; }
			set { m_bInMenu = value; }
		}
		
		public CItem 
			SelectedItem
		{
			get { return m_pSelectedItem; }
			set { m_pSelectedItem = value; }
		}

		public CMap 
			SelectedMap
		{
			get { return m_pSelectedMap; }
			set { m_pSelectedMap = value; }
		}

		public bool 
			IsMiniGameOpen
		{
			get { return m_bIsMiniGameOpen; }
			set { m_bIsMiniGameOpen = value; }
		}

		public bool 
			IsEndOfDay
		{
			get { return m_bIsEndOfDay; }
			set { m_bIsEndOfDay = value; }
		}

		public bool 
			IsDark
		{
			get { return m_bIsDark; }
			set { m_bIsDark = value; }
		}
		
		public bool 
			IsStaticVisible
		{
			get { return m_bIsStaticVisible; }
			set { m_bIsStaticVisible = value; }
		}
		
		public bool 
			AllowMusicToChange
		{
			get { return m_bAllowMusicToChange; }
			set { m_bAllowMusicToChange = value; }
		}
		
		public bool 
			IsInventoryOpen
		{
			get { return m_bIsInventoryOpen; }
			set { m_bIsInventoryOpen = value; }
		}
		
		public bool 
			EnableExplosion
		{
			get { return m_bEnableExplosion; }
			set { m_bEnableExplosion = value; }
		}
		
		public bool 
			EnableWhiteLight
		{
			get { return m_bEnableWhiteLight; }
			set { m_bEnableWhiteLight = value; }
		}

		public List<CMap>
			MapList
		{
			get { return m_pCMapList; }
			set { m_pCMapList = value; }
		}
		
		public int 
			CompletedQuestCounter
		{
			get { return m_iCompletedQuestCounter; }
			set { m_iCompletedQuestCounter = value; }
		}

		public 
			CSheep GetSheep()
		{
			return m_pCSheep;
		}
		
		public void ClearRobotList()
		{
			m_pCRobotList.Clear();	
		}

		public CPlayer 	GetPlayer()
		{
			return m_pCPlayer;	
		}
		public void SetPlayer(CPlayer pCPlayer)
		{
			m_pCPlayer = pCPlayer;	
		}

		public void Reset()
		{
		}		

		public List<CBigHead> GetBigHeadList()
		{
			return m_pCBigHeadList;
		}
		
		/// <summary>
		/// Clearing through Length = 0 keeps the buffer's capacity. If sbText is the builder
		/// returned by GetMapMessage, it is cleared before it is appended, so the message ends up
		/// empty.
		/// </summary>
		public void SetMapMessage(StringBuilder sbText)
        {
        	m_sbMapMessage.Length = 0;
            m_sbMapMessage.Append(sbText);
        }
        public void ClearMapMessage()
        {
        	m_sbMapMessage.Length = 0;
        }
        /// <summary>
        /// Returns the live buffer, so later SetMapMessage or ClearMapMessage calls change what the
        /// caller holds.
        /// </summary>
        public StringBuilder GetMapMessage()
        {
        	return m_sbMapMessage;
        }
        /// <summary>
        /// Marks script commands complete in list order up to and including the first Tag command
        /// whose Param1 equals "ACT " followed by the number. For example, 2 gives "ACT 2", and
        /// every command before that tag, and the tag itself, is completed. If no tag matches,
        /// every command in the list is marked complete.
        /// </summary>
        public void PositionLevel(int iSelectedLevel)
		{
			StringBuilder sbLevel = new StringBuilder(200);
			sbLevel.Append("ACT ");
			sbLevel.Append(iSelectedLevel);
			
			foreach(CCommand pCCommand in m_pCScriptCommandList)
			{
				// Non-tag commands are completed unconditionally, and so are tags that are not the
				// target. Only the matching tag stops the loop.
				if(pCCommand.Action != ActionType.Tag)
				{
					pCCommand.SetComplete(true);
				}
				else
				{
					if(pCCommand.Param1 == sbLevel.ToString())
					{
						pCCommand.SetComplete(true);
						break;
					}
					else
					{
						pCCommand.SetComplete(true);
					}
				}
			}

		
			

		}
		        
		/// <summary>
		/// Returns the conversation with the smallest OID strictly greater than iOID, or null if
		/// there is none. With OIDs 10, 20 and 30, an input of 15 gives 20 and an input of 30 gives
		/// null. If two conversations share the winning OID, the first one in the list is kept
		/// because the comparison is strict.
		/// </summary>
		public CConversation FindNextConversation(int iOID)
		{
			CConversation pNextConv = null;
			
			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if (pCConv.OID > iOID)
	            {
		            if (pNextConv == null || pCConv.OID < pNextConv.OID)
		            {
		                pNextConv = pCConv;		
		            }
	            }
	        }
	        
	        return pNextConv;
		}
		
		/// <summary>
		/// Same search as FindNextConversation, over the image list.
		/// </summary>
		public CImage FindNextImage(int iOID)
		{
			CImage pNextImage = null;
			
			foreach (CImage pCImage in m_pCImageList)
	        {
	            if (pCImage.OID > iOID)
	            {
		            if (pNextImage == null || pCImage.OID < pNextImage.OID)
		            {
		                pNextImage = pCImage;		
		            }
	            }
	        }
	        
	        return pNextImage;
		}
		
		/// <summary>
		/// Returns the conversation with the largest OID strictly below iOID. With OIDs 10, 20 and
		/// 30, an input of 25 gives 20 and an input of 10 gives null.
		/// </summary>
		public CConversation FindPreviousConversation(int iOID)
		{
			CConversation pPrevConv = null;
			
			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if (pCConv.OID < iOID)
	            {
		            if (pPrevConv == null || pCConv.OID > pPrevConv.OID)
		            {
		                pPrevConv = pCConv;		
		            }
	            }
	        }
	        
	        return pPrevConv;
		}
		
		/// <summary>
		/// Same search as FindPreviousConversation, over the image list.
		/// </summary>
		public CImage FindPreviousImage(int iOID)
		{
			CImage pPrevImage = null;
			
			foreach (CImage pCImage in m_pCImageList)
	        {
	            if (pCImage.OID < iOID)
	            {
		            if (pPrevImage == null || pCImage.OID > pPrevImage.OID)
		            {
		                pPrevImage = pCImage;		
		            }
	            }
	        }
	        
	        return pPrevImage;
		}
				
		public CImage FindImage(int iOID)
		{	
			foreach (CImage pCImage in m_pCImageList)
	        {
	            if (pCImage.OID == iOID)
	            {
		               return pCImage;
	            }
	        }
	        return null;
		}
		
		/// <summary>
		/// Name is compared with string ==, so the match is exact and case-sensitive. The first
		/// image in list order wins.
		/// </summary>
		public CImage FindImage(string sText)
		{	
			foreach (CImage pCImage in m_pCImageList)
	        {
	            if (pCImage.Name == sText)
	            {
		               return pCImage;
	            }
	        }
	        return null;
		}		

		public CConversation GetConversation(int iOID)
		{	
			CConversation pFoundConv = null;
			
			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if (pCConv.OID == iOID)
	            {
		               pFoundConv = pCConv;
		               break;
	            }
	        }
	        
	        return pFoundConv;
		}
		
		/// <summary>
		/// Returns the first conversation in list order for this actor that is click-enabled, not
		/// disabled, and whose IsLocked() equals bLock. Passing false therefore looks for unlocked
		/// conversations only.
		/// </summary>
		public CConversation FindConversation(CActor pCActor, bool bLock)
		{
			CConversation pConv	= null;

			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if (pCConv.Actor == pCActor && pCConv.OnClickEnabled && pCConv.IsLocked() == bLock && pCConv.IsDisabled == false)
	            {
		               pConv = pCConv;
		               break;
	            }
	        }
	        
	        return pConv;
		}
		
		/// <summary>
		/// Like FindConversation, but requires UseItemEnabled instead of OnClickEnabled, and the
		/// item actor must also match.
		/// </summary>
		public CConversation FindUseConversation(CActor pCActor, CActor pItemActor, bool bLock)
		{
			CConversation pConv	= null;
			
			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if( pCConv.Actor == pCActor && 
	            	pCConv.UseItemEnabled && 
					pCConv.ItemActor == pItemActor && 
					pCConv.IsLocked() == bLock && 
	            	pCConv.IsDisabled == false )
	            {
		               pConv = pCConv;
		               break;
	            }
	        }
	        
	        return pConv;
		}
		
		/// <summary>
		/// Uses the same filter as FindConversation(CActor, bool) but collects every match into a
		/// new list. The result is empty, never null, when nothing matches.
		/// </summary>
		public List<CConversation> FindConversationList(CActor pCActor, bool bLock)
		{
			List<CConversation> pCConversationList = new List<CConversation>();
			
			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if (pCConv.Actor == pCActor && pCConv.OnClickEnabled && pCConv.IsLocked() == bLock && pCConv.IsDisabled == false)
	            {
		               pCConversationList.Add(pCConv);
	            }
	        }
	        
	        return pCConversationList;
		}

		/// <summary>
		/// Selects auto-start conversations by stage type instead of by actor. The parameter is
		/// nullable and is compared with the lifted == operator.
		/// </summary>
		public CConversation FindConversation(StageTypeEnum? pStageTypeEnum, bool bLock)
		{
			CConversation pConv	= null;
			
			foreach (CConversation pCConv in m_pCConversationList)
	        {
	            if (pCConv.StageType == pStageTypeEnum && pCConv.AutoStartEnabled && pCConv.IsLocked() == bLock && pCConv.IsDisabled == false)
	            {
		               pConv = pCConv;
		               break;
	            }
	        }
	        
	        return pConv;
		}				
		
		/// <summary>
		/// Searches depth-first through maps, locations, stages and actors, and returns the first
		/// actor with this OID. An actor placed in several stages is found at its earliest
		/// position.
		/// </summary>
		public CActor FindActor(int iOID)
		{
			foreach (CMap pMap in m_pCMapList)
	        {
				foreach (CLocation pLocation in pMap.LocationList)
				{
					foreach (CStage pStage in pLocation.StageList)
					{
						foreach (CActor pActor in pStage.ActorList)
						{
					       	if (pActor.OID == iOID)
					    	{
								return pActor;
					        }
						}
					}
				}
	        }
	        
	        return null;
		}

		public CActor FindActor(string sName)
		{
			foreach (CMap pMap in m_pCMapList)
	        {
				foreach (CLocation pLocation in pMap.LocationList)
				{
					foreach (CStage pStage in pLocation.StageList)
					{
						foreach (CActor pActor in pStage.ActorList)
						{
							if(pActor.Name == sName)
			                {
								return pActor;
			                }
						}
					}
				}
	        }
	        
	        return null;
		}		
		
		/// <summary>
		/// Same strictly-greater, smallest-OID search as FindNextConversation, over maps.
		/// </summary>
		public CMap FindNextMap(int iOID)
		{
			CMap pNextMap = null;
			
			foreach (CMap pCMap in m_pCMapList)
	        {
	            if (pCMap.OID > iOID)
	            {
		            if (pNextMap == null || pCMap.OID < pNextMap.OID)
		            {
		                pNextMap = pCMap;		
		            }
	            }
	        }
	        
	        return pNextMap;
		}
		
		public CMap FindPreviousMap(int iOID)
		{
			CMap pPrevMap = null;
			
			foreach (CMap pCMap in m_pCMapList)
	        {
	            if (pCMap.OID < iOID)
	            {
		            if (pPrevMap == null || pCMap.OID > pPrevMap.OID)
		            {
		                pPrevMap = pCMap;		
		            }
	            }
	        }
	        
	        return pPrevMap;
		}
		
		/// <summary>
		/// Counts words in conversation lines that start with one of the speaker prefixes below,
		/// limited to conversations whose OID lies in the act's block of 10000. Returns either the
		/// counted total or, when bExcludedWords is true, the total from conversations flagged
		/// ExcludeWordCount.
		/// </summary>
		public int GetWordCount(int iAct, bool bExcludedWords)
		{

			string[] sCharArr = new string[] 
			{ 
				"KING: ", 
				"TRUCK: ", 
				"SWALLOWS: ", 
				"DR. JOY: ",
				"GAMER GIRL: ",
				"VIKKI: ",
				"NIKKI: ",
				"MONA: ",
				"DOZER: ",
				"CELINE: ",
				"SKINNY: ",
				"VEGAS: ",
				"GREETER: ",
				"GINGER: ",
				"THE CREATOR: ",
				"HEFF: ",
				"CAPTAIN MELLONS: ",
				"TITANIA: ",
				"BARTENDER: ",
				"CRUSTY: ",
				"MACHINE: ",
				"ATTENDANT: ",
				"SLUG: "
			};

			// The per-speaker counts are filled alongside the totals, but only the two totals are
			// returned.
			int[] iWordCountArr = new int[sCharArr.Length];
			int iTotalWordCount = 0;
			int iTotalExcludedWordCount = 0;

			for( int iSpeaker = 0; iSpeaker < sCharArr.Length; iSpeaker++)
			{
				iWordCountArr[iSpeaker] = 0;

	            foreach (CConversation pCConv in m_pCConversationList)
	            {
		            {
		            	foreach (CLine pCLine in pCConv.LineList)
		            	{
							if(pCLine.Text != null)
							{
            					// The length check keeps the Left call from being asked for more
            					// characters than the line has.
            					if(pCLine.Text.Length >= sCharArr[iSpeaker].Length)
								{
									if( CStringUtility.Left( pCLine.Text, sCharArr[iSpeaker].Length ) == sCharArr[iSpeaker] )
									{
										// Splits the text after the prefix on single spaces.
										// "KING: Hello there" leaves "Hello there", which splits
										// into two words.
										string[] pCharArr2 = CStringUtility.Right( pCLine.Text, pCLine.Text.Length - sCharArr[iSpeaker].Length ).Split(' ');

										// Act 3 covers conversation OIDs 30000 through 39999. The
										// act test runs after the prefix match, so lines in other
										// acts are split but never counted.
										if(pCConv.OID >= iAct*10000 && pCConv.OID < (iAct+1)*10000)
										{

											if(pCConv.ExcludeWordCount == false)
											{
												iWordCountArr[iSpeaker] += pCharArr2.Length;
												iTotalWordCount += pCharArr2.Length;
											}
											else
											{
												iTotalExcludedWordCount += pCharArr2.Length;	
											}
										}
									}
            					}
            				}
	            		}
		            }
	            }
        	}
        	
        	if(bExcludedWords == false)
        		return iTotalWordCount;
        	else
        		return iTotalExcludedWordCount;
		}
		
		public void Update() {	}
    }
}
