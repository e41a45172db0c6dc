/*
 * Builds the runtime level model from the deserialized XML description, and converts single
 * commands and items between their XML and model forms. LoadLevel works in a fixed order: images,
 * then maps with their locations, stages and actors, then map connections, the player, level
 * script commands, conversations and finally items. Each later step looks up objects made by an
 * earlier one: actors find images by OID, and conversations and items find actors by OID.
 * Reordering the steps would leave those references unresolved. The static Create and Translate
 * methods need no instance; LoadLevel and UnregisterLevel are called through the single instance
 * returned by GetInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Xml;

using VELRALIX.TrailerParkKingEp2.Model;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Model.Factory 
{
	public class CModelFactory
	{
		/// <summary>
		/// Private, so the only way to obtain an instance is GetInstance.
		/// </summary>
		private CModelFactory()
        {			
		}	    
		
		static private CModelFactory m_pCModelFactory = null;
		/// <summary>
		/// Creates the instance on the first call and returns that same object on every later call.
		/// </summary>
		static public CModelFactory GetInstance()
		{
			if(m_pCModelFactory == null)
			{
				m_pCModelFactory = new CModelFactory();
			}
			return m_pCModelFactory;
		}
		
		
		/// <summary>
		/// Copies the action and both parameters from the XML object and calls Initialize only
		/// after all three are set. Every command built in LoadLevel goes through here, except
		/// answer commands, which are built inline.
		/// </summary>
		static public CCommand CreateCommand(CCommandXml pCCommandXml)
		{
			CCommand pCCommand = new CCommand();
			pCCommand.Action = pCCommandXml.m_enumAction;
			pCCommand.Param1 = pCCommandXml.m_sParam1;
			pCCommand.Param2 = pCCommandXml.m_sParam2;
			pCCommand.Initialize();
			
			return pCCommand;
		}
		
		
		/// <summary>
		/// Searches every actor of every stage in every location of every map for the OID stored in
		/// the XML, so the level's maps must already be loaded. If several actors share that OID,
		/// the last one visited is kept, because the break below only ends the innermost loop.
		/// </summary>
		static public CItem CreateItem(CLevel pCLevel, CItemXml pCItemXml)
		{
			CItem pCItem = new CItem();
			
			foreach(CMap pCMap in pCLevel.MapList)
			{
				foreach(CLocation pCLocation in pCMap.LocationList) 
				{
					foreach(CStage pCStage in pCLocation.StageList) 
					{
						foreach(CActor pCActor in pCStage.ActorList) 
						{
							if(pCActor.OID == pCItemXml.m_iActorOID)
							{
								pCItem.Actor = pCActor;
								// This leaves only the actor loop; the stage, location and map
								// loops keep running and may overwrite the match.
								break;
							}
						}
					}
				}
			}
			
			// Reached when no actor in any map carries the OID, so an unknown OID fails the whole
			// call instead of returning an item without an actor.
			if(pCItem.Actor == null)
			{
				throw new System.Exception("Error: Unable to find Actor OID");	
			}
			
			return pCItem;
		}
		
		/// <summary>
		/// Reverse of CreateCommand: copies Action, Param1 and Param2 into a new XML object and
		/// does not touch anything that Initialize may have set.
		/// </summary>
		static public CCommandXml Translate(CCommand pCCommand)
		{
			CCommandXml pCCommandXml = new CCommandXml();
			pCCommandXml.m_enumAction = pCCommand.Action;
			pCCommandXml.m_sParam1 = pCCommand.Param1;
			pCCommandXml.m_sParam2 = pCCommand.Param2;
			return pCCommandXml;
		}
		
		/// <summary>
		/// Stores only the actor's OID; CreateItem resolves it back to the actor. Actor must be
		/// non-null, which CreateItem ensures for items it builds.
		/// </summary>
		static public CItemXml Translate(CItem pCItem)
		{
			CItemXml pCItemXml = new CItemXml();
			pCItemXml.m_iActorOID = pCItem.Actor.OID;
			
			return pCItemXml;
		}

        /// <summary>
        /// iInitialLocationOID is looked up only in the first map of the level, which becomes the
        /// selected map.
        /// </summary>
        public CLevel LoadLevel(CLevelXml pCLevelXml, int iInitialLocationOID)
        {
			// A struct reused for every location; assigning it to Position copies the value, so
			// later locations do not change earlier ones.
			Vector2 vecPosition = new Vector2();
			
            CLevel pCLevel = new CLevel();


            // Images are loaded first because actors resolve both Image and InventoryImage from
            // ImageList further down.
            foreach (CImageXml pCImageXml in pCLevelXml.m_pCImageXmlList)
            {
                CImage pCImage = new CImage();
                pCImage.OID = pCImageXml.m_iOID;
                pCImage.Name = pCImageXml.m_sName;
                pCImage.SpriteSheet = pCImageXml.m_pSpriteSheetEnum;
                pCImage.FileName = pCImageXml.m_sFileName;

                // The circle list is optional; when it is null the image keeps an empty
                // CircleList.
                if (pCImageXml.m_pCCircleXmlList != null)
                {
                    foreach (CCircleXml pCCircleXml in pCImageXml.m_pCCircleXmlList)
                    {
                        CCircle pCCircle = new CCircle();
                        pCCircle.Position = pCCircleXml.GetPosition();
                        pCCircle.Radius = pCCircleXml.GetRadius();
                        pCImage.CircleList.Add(pCCircle);
                    }
                }
                pCLevel.ImageList.Add(pCImage);
            }

            //Maps
            pCLevel.MapList = new List<CMap>();
            foreach (CMapXml pCMapXml in pCLevelXml.m_pCMapXmlList)
            {
                CMap pCMap = new CMap();
                pCMap.OID = pCMapXml.m_iOID;
                pCMap.Name = pCMapXml.m_sName;
                
                pCMap.FileName = pCMapXml.m_sFileName;


                foreach (CLocationXml pCLocationXml in pCMapXml.GetLocationList())
                {
                    CLocation pCLocation = new CLocation();
                    pCLocation.OID = pCLocationXml.m_iOID;
                    pCLocation.Name = pCLocationXml.m_sName;

					// Subtracts 640 and 360 from the stored coordinates, so an XML position of
					// (700, 400) becomes (60, 40). Both divisions are exact integer divisions.
					vecPosition.x = pCLocationXml.GetPosition().x - 1280 / 2;
					vecPosition.y = pCLocationXml.GetPosition().y - 720 / 2;
					
                    pCLocation.Position = vecPosition;
                    pCLocation.Locked = pCLocationXml.m_iLocked;
                    // Locations without a stage list get no stages, and no actors are created for
                    // them.
                    if (pCLocationXml.m_pCStageXmlList != null)
                    {
                        foreach (CStageXml pCStageXml in pCLocationXml.m_pCStageXmlList)
                        {
                            CStage pCStage = new CStage();
                            pCStage.OID = pCStageXml.m_iOID;
                            pCStage.Name = pCStageXml.m_sName;
                            pCStage.StageType = pCStageXml.m_pStageTypeEnum;
                            pCStage.MusicName = pCStageXml.m_sMusicName;
							pCStage.MusicVolume = pCStageXml.m_iMusicVolume;
                            pCStage.ExitToMap = pCStageXml.m_bExitToMap;
                            pCStage.ExitLocked = pCStageXml.m_bExitLocked;
							pCStage.PlayEntrySound = pCStageXml.m_bPlayEntrySound;
							
                            if (pCStageXml.m_pCActorXmlList != null)
                            {
                                foreach (CActorXml pCActorXml in pCStageXml.m_pCActorXmlList)
                                {
                                    CActor pCActor = new CActor();
                                    pCActor.OID = pCActorXml.m_iOID;
                                    pCActor.Name = pCActorXml.m_sName;
                                    pCActor.Visible = pCActorXml.m_bVisible;
                                    pCActor.Enabled = pCActorXml.m_bEnabled;
                                    pCActor.Position = pCActorXml.GetPosition();
                                    pCActor.DrawOrder = pCActorXml.m_iDrawOrder;
                                    pCActor.Angle = pCActorXml.m_fAngle;

                                    pCActor.IsViewableAsInventory = pCActorXml.m_bIsViewableAsInventory;
                                    pCActor.IsPerson = pCActorXml.m_bIsPerson;
                                    pCActor.CombineGroup = pCActorXml.m_iCombineGroup;
                                    pCActor.IsCombineResult = pCActorXml.m_bIsCombineResult;
                                    pCActor.Scale = pCActorXml.m_fScale;


                                    // Uses the first image whose OID matches. If the OID is absent
                                    // or matches nothing, Image is left as the new actor had it.
                                    if (pCActorXml.m_iImageOID != null)
                                    {
                                        foreach (CImage pCImage in pCLevel.ImageList)
                                        {
                                            if (pCImage.OID == pCActorXml.m_iImageOID && pCActorXml.m_iImageOID != null)
                                            {
                                                pCActor.Image = pCImage;
                                                break;
                                            }
                                        }
                                    }

                                    // Same lookup as for Image, resolved separately, so the
                                    // inventory image may be a different image from the scene
                                    // image.
                                    if (pCActorXml.m_iInventoryImageOID != null)
                                    {
                                        foreach (CImage pCImage in pCLevel.ImageList)
                                        {
                                            if (pCImage.OID == pCActorXml.m_iInventoryImageOID && pCActorXml.m_iInventoryImageOID != null)
                                            {
                                                pCActor.InventoryImage = pCImage;
                                                break;
                                            }
                                        }
                                    }


                                    
                                    pCStage.ActorList.Add(pCActor);
                                }
                            }

                            // Stage script commands go through CreateCommand, so each one is
                            // initialized. A null list leaves the stage with no script commands.
                            if (pCStageXml.m_pCScriptCommandList != null)
                            {
                                foreach (CCommandXml pCCommandXml in pCStageXml.m_pCScriptCommandList)
                                {
                                    CCommand pCCommand = CreateCommand(pCCommandXml);
                                    pCStage.ScriptCommandList.Add(pCCommand);
                                }
                            }
                            pCLocation.StageList.Add(pCStage);
                        }
                    }
                    pCMap.LocationList.Add(pCLocation);
                }

                //Connections
                foreach (CConnectionXml pCConnectionXml in pCMapXml.GetConnectionList())
                {
                    CLocation pCLocation1 = pCMap.FindLocationByOID(pCConnectionXml.m_iOID1);
                    CLocation pCLocation2 = pCMap.FindLocationByOID(pCConnectionXml.m_iOID2);
                    pCLocation1.ConnectedLocationList.Add(pCLocation2);
                    pCLocation2.ConnectedLocationList.Add(pCLocation1);
                }

                pCLevel.MapList.Add(pCMap);
            }

            // The first map in the XML becomes the selected map. With no maps, the List indexer
            // throws ArgumentOutOfRangeException.
            pCLevel.SelectedMap = pCLevel.MapList[0];

            //Player
            CPlayer pCPlayer = new CPlayer();
            // Player and hamster ball refer to each other: the ball is built with the player, then
            // assigned back to it.
            CHamsterBall pCHamsterBall = new CHamsterBall(pCPlayer);
            pCPlayer.HamsterBall = pCHamsterBall;
            pCLevel.SetPlayer(pCPlayer);
            // Only the selected map is searched, so an initial location in any other map is not
            // found here.
            pCLevel.GetPlayer().Location = pCLevel.SelectedMap.FindLocationByOID(iInitialLocationOID);

            //Level ScriptCommandList
            pCLevel.ScriptCommandList = new List<CCommand>();
            // Level-wide script commands go through CreateCommand, just like the stage script
            // commands.
            foreach (CCommandXml pCCommandXml in pCLevelXml.m_pCScriptCommandXmlList)
            {
                CCommand pCCommand = CreateCommand(pCCommandXml);
                pCLevel.ScriptCommandList.Add(pCCommand);
            }

            //Conversations
            foreach (CConversationXml pCConversationXml in pCLevelXml.m_pCConversationXmlList)
            {
                CConversation pCConversation = new CConversation();
                pCConversation.OID = pCConversationXml.m_iOID;
                pCConversation.Text = pCConversationXml.m_sText;
                pCConversation.AutoStartEnabled = pCConversationXml.m_bAutoStartEnabled;
                pCConversation.OnClickEnabled = pCConversationXml.m_bOnClickEnabled;
                pCConversation.AutoExitEnabled = pCConversationXml.m_bAutoExitEnabled;
                pCConversation.LeaveConversationEnabled = pCConversationXml.m_bLeaveConversationEnabled;
                pCConversation.UseItemEnabled = pCConversationXml.m_bUseItemEnabled;
                pCConversation.m_iLock = pCConversationXml.m_iLock;
                pCConversation.StageType = pCConversationXml.m_pStageTypeEnum;
				pCConversation.ExcludeWordCount = pCConversationXml.m_bExcludeWordCount;

                pCConversation.IsDisabled = pCConversationXml.m_bIsDisabled;

                // Stays null when the XML has no actor OID or when no actor matches. As in
                // CreateItem, the break only leaves the actor loop, so the last matching actor
                // wins.
                pCConversation.Actor = null;
                if (pCConversationXml.m_iActorOID != null)
                {
                    foreach (CMap pCMap in pCLevel.MapList)
                    {
                        foreach (CLocation pCLocation in pCMap.LocationList)
                        {
                            foreach (CStage pCStage in pCLocation.StageList)
                            {
                                foreach (CActor pCActor in pCStage.ActorList)
                                {                                    
									if (pCActor.OID == pCConversationXml.m_iActorOID && pCConversationXml.m_iActorOID != null)
                                    {
                                        pCConversation.Actor = pCActor;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Resolved the same way as Actor, but from m_iItemActorOID.
                pCConversation.ItemActor = null;
                if (pCConversationXml.m_iItemActorOID != null)
                {
                    foreach (CMap pCMap in pCLevel.MapList)
                    {
                        foreach (CLocation pCLocation in pCMap.LocationList)
                        {
                            foreach (CStage pCStage in pCLocation.StageList)
                            {
                                foreach (CActor pCActor in pCStage.ActorList)
                                {
									if (pCActor.OID == pCConversationXml.m_iItemActorOID && pCConversationXml.m_iItemActorOID != null)
                                    {
                                        pCConversation.ItemActor = pCActor;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (CLineXml pCLineXml in pCConversationXml.m_pCLineXmlList)
                {
                    CLine pCLine = new CLine();
                    pCLine.OID = pCLineXml.m_iOID;
                    pCLine.Text = pCLineXml.m_sText;
                    pCLine.VoiceOverFileName = pCLineXml.m_sVoiceOverFileName;
                    pCLine.VoiceOverVolume = pCLineXml.m_iVoiceOverVolume;
                    pCLine.FastForwardLineOID = pCLineXml.m_iFastForwardLineOID;
                    pCLine.NextLineOID = pCLineXml.m_iNextLineOID;
                    pCLine.NextConversationOID = pCLineXml.m_iNextConversationOID;
					 pCLine.Silent = pCLineXml.m_bSilent;

					// Pre and post command lists are both optional; each present entry goes
					// through CreateCommand.
					if (pCLineXml.m_pCPreCommandXmlList != null)
                    {
                        foreach (CCommandXml pCCommandXml in pCLineXml.m_pCPreCommandXmlList)
	                    {
                            CCommand pCCommand = CreateCommand(pCCommandXml);
                            pCLine.PreCommandList.Add(pCCommand);
	                    }   
                    }
					
					if (pCLineXml.m_pCPostCommandXmlList != null)
                    {
                        foreach (CCommandXml pCCommandXml in pCLineXml.m_pCPostCommandXmlList)
	                    {
                            CCommand pCCommand = CreateCommand(pCCommandXml);
                            pCLine.PostCommandList.Add(pCCommand);
	                    }
                    }

                    // AnswerList is replaced only when the XML has answers; otherwise the line
                    // keeps the list it was constructed with.
                    if (pCLineXml.m_pCAnswerXmlList != null)
                    {
                        pCLine.AnswerList = new List<CAnswer>();
                        foreach (CAnswerXml pCAnswerXml in pCLineXml.m_pCAnswerXmlList)
                        {
                            CAnswer pCAnswer = new CAnswer();
                            pCAnswer.Text = pCAnswerXml.m_sText;
                            pCAnswer.NextLineOID = pCAnswerXml.m_iNextLineOID;
                            pCAnswer.NextConversationOID = pCAnswerXml.m_iNextConversationOID;
                            foreach (CCommandXml pCCommandXml in pCAnswerXml.m_pCCommandXmlList)
                            {
                                CCommand pCCommand = new CCommand();
                                pCCommand.Action = pCCommandXml.m_enumAction;
                                pCCommand.Param1 = pCCommandXml.m_sParam1;
                                pCCommand.Param2 = pCCommandXml.m_sParam2;
                                pCAnswer.CommandList.Add(pCCommand);
                            }
                            pCLine.AnswerList.Add(pCAnswer);
                        }
                    }
                    pCConversation.LineList.Add(pCLine);
                }
                pCLevel.ConversationList.Add(pCConversation);
            }
			
			// load items
			foreach(CItemXml pCItemXml in pCLevelXml.m_pCItemXmlList)
			{
				CItem pCItem = CreateItem(pCLevel, pCItemXml);
				pCLevel.ItemList.Add(pCItem);
			}

            return pCLevel;
        }

        /// <summary>
        /// Clears the level held by CServiceLocator; LoadLevel itself never registers the level it
        /// returns.
        /// </summary>
        public void UnregisterLevel()
        {
            CServiceLocator.UnregisterLevel();
        }
	}
}
