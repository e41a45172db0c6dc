/*
 * Runs a scripted list of commands one step per call. The list overload of Update picks the first
 * command not yet marked complete and passes it to the single-command overload. That overload's
 * switch acts on the shared level, player, audio manager, state manager and the optional location
 * screen. Most commands mark themselves complete at once; wait and move commands stay pending, so
 * the same command is tried again on the next call. Block, tag and act commands skip ahead by
 * marking later commands complete, and once nothing has been pending for more than 300
 * milliseconds every command is reset to pending and the execute flag goes false.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.States;

namespace VELRALIX.TrailerParkKingEp2.Controller.Services
{
	/// <summary>
	/// Holds the state that must survive between calls: the act message texts, the flags that
	/// callers poll and the two elapsed-time accumulators used by WaitForTimer and by the idle
	/// reset.
	/// </summary>
	public class CScriptActions
	{
		// Flags
		private bool m_bUserMessageActive = false;
		/// <summary>
		/// Starts true and is only turned false by the list overload of Update, after a finished
		/// list has stayed idle past its grace period; nothing in this class sets it back to true.
		/// </summary>
		private bool m_bExecuteCommands = true;
		
		// Text
		private StringBuilder m_sbUserMessageText = new StringBuilder();
		/// <summary>
		/// DisplayAct fills this from Param2 and the primary builder from Param1. Both builders are
		/// returned by reference, so a caller that keeps one sees each later act text without
		/// asking again.
		/// </summary>
		private StringBuilder m_sbUserMessageSecondaryText = new StringBuilder();
		
		// Timers
		private TimeSpan m_tsWaitForTimerDelay = TimeSpan.Zero;
		/// <summary>
		/// Time spent with no pending command. It grows by Time.deltaTime on each idle call and is
		/// zeroed when the list is reset, so a list that gets a pending command again keeps
		/// whatever idle time it had built up.
		/// </summary>
		private TimeSpan m_tsCommandDelay = TimeSpan.Zero;
		
		// Misc
		private Time m_pDebugTime = null;
		
		public CScriptActions(){
		}
		
		public void Initialize(){
		}
		
		/// <summary>
		/// Returns the live builder, not a copy; DisplayAct empties and refills this same object.
		/// </summary>
		public StringBuilder GetUserMessageText(){
			return this.m_sbUserMessageText;
		}
		
		public StringBuilder GetUserMessageSecondaryText(){
			return this.m_sbUserMessageSecondaryText;
		}
		
		/// <summary>
		/// True from a DisplayAct until the next WaitForTimer completes; no other case here clears
		/// it.
		/// </summary>
		public bool IsUserMessageActive(){
			return this.m_bUserMessageActive;
		}
		
		/// <summary>
		/// Lets callers learn that the list finished, sat idle and was reset to pending.
		/// </summary>
		public bool GetExecuteCommands(){
			return this.m_bExecuteCommands;
		}
		
		/// <summary>
		/// Executes one command. Param1 is split on commas into aszStringArray; when Param1 is null
		/// or empty the array stays null, so any case that indexes it or reads its Length then
		/// throws. Each case reads its arguments either from that array or straight from Param1 and
		/// Param2. int.Parse, bool.Parse and float.Parse throw on malformed text. Waits and moves
		/// complete only when their condition holds, so the caller must keep invoking the list
		/// until they do. A null command does nothing.
		/// </summary>
		public void Update(CCommand pCCommand, List<CCommand> pCCommandList, LocationScreenAI pLocationScreenAI){
			// Declare and Initialize CModel
			CLevel pCLevel = CServiceLocator.GetLevel();
			CPlayer pCPlayer = pCLevel.GetPlayer();
			CHamsterBall pCHamsterBall = pCPlayer.HamsterBall;
			
			// Declare Others
			CLocation pCLocation = null;	// Locations(Closet, Door, etc...)
			CStage pCStage = null;			// Stages(Index = Day)
			CActor pCActor = null;
			CConversation pCConversation = null;
			CSheep pCSheep = null;
			
			bool bFlag = false;
			string[] aszStringArray = null;
			int iIndex;
			
			Vector2 v2Position = Vector2.zero;
			Vector2 v2Offset = Vector2.zero;
			
			Vector2 v2BasePosition = Vector2.zero;
			Vector2 v2TargetPosition = Vector2.zero;
			float fDistance = 0.0f;
			float fAngle = 0.0f;
			
			// Validate
			if(pCCommand != null){
				
				// If has parameter(s)
				if(pCCommand.Param1 != null && pCCommand.Param1.Length > 0)
				{
					// Param1 "12,3" becomes {"12","3"} and a single value such as "7" becomes
					// {"7"}; spaces are not trimmed, though int.Parse tolerates surrounding
					// whitespace.
					if(pCCommand.Action != ActionType.SetMapMessage){
						aszStringArray = pCCommand.Param1.Split(',');
					}else{
						aszStringArray = new string[1];
						aszStringArray[0] = pCCommand.Param1;
					}
				}
				
				// Perform Action
				switch(pCCommand.Action)
				{
					case ActionType.ShowStatic:
						pCLevel.IsStaticVisible = true;
						pCCommand.SetComplete(true);
						break;
					case ActionType.HideStatic:
						pCLevel.IsStaticVisible = false;
						pCCommand.SetComplete(true);
						break;
					case ActionType.EnableWhiteLight:
						// bool.Parse accepts "true" or "false" in any letter case and throws on
						// anything else, including a null Param1.
						pCLevel.EnableWhiteLight = bool.Parse(pCCommand.Param1);
						pCCommand.SetComplete(true);
						break;
					case ActionType.SetAvatarTargetLocation:	// Location ID
						// The lookup covers only the currently selected map, so a SelectMap
						// command must run first when the target lies on another map.
						pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[0]));
						pCLevel.GetPlayer().SetPlayersDestination(pCLocation);
						
						pCCommand.SetComplete(true);
						break;
					// Stays pending until the player reports arrival, which holds the whole list
					// while the avatar walks.
					case ActionType.WaitForAvatarTargetLocation:
						if(pCLevel.GetPlayer().IsAtDestination()){
							pCCommand.SetComplete(true);
						}
						break;
					case ActionType.StartMiniGame:
						// The first comma part names the mini-game, and any name not listed here
						// throws. Purchase and ShootingRange push their state with no argument.
						if(aszStringArray[0] == "Purchase"){
							Debug.Log("Test");
							CServiceLocator.GetMiniGame().Reset();
							CGameManager.GetStateManager().AddState(typeof(CPurchaseState));
							
							pCLevel.IsMiniGameOpen = true;
							pCCommand.SetComplete(true);
						}else if(aszStringArray[0] == "TicTacToe")
						{
							// Param2 chooses the state argument: "X" passes 1 and "O" passes 2.
							// Any other value still completes the command but opens no game and
							// leaves IsMiniGameOpen unchanged.
							if(pCCommand.Param2 == "X"){
								CServiceLocator.GetMiniGame().Reset();
								CGameManager.GetStateManager().AddState(typeof(CTicTacToeState), 1);
								
								pCLevel.IsMiniGameOpen = true;
							}else if(pCCommand.Param2 == "O"){
								CServiceLocator.GetMiniGame().Reset();
								CGameManager.GetStateManager().AddState(typeof(CTicTacToeState), 2);
								
								pCLevel.IsMiniGameOpen = true;
							}
							pCCommand.SetComplete(true);
							
						}else if(aszStringArray[0] == "ShootingRange"){
							CGameManager.GetStateManager().AddState(typeof(CShootingRangeState));
							
							pCLevel.IsMiniGameOpen = true;
							pCCommand.SetComplete(true);
						}else if(aszStringArray[0] == "OpenSafe"){
							// OpenSafe, TargetShooter, VendingMachine and ToiletSafe take
							// "Name,LocationOID,Stage" with a 1-based stage, so "OpenSafe,5,2"
							// reads StageList[1] of location 5. An out-of-range stage index
							// throws. These four reset the mini-game and mark it open without
							// pushing a state.
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[1]));
							pCStage = pCLocation.StageList[int.Parse(aszStringArray[2]) - 1];
							CServiceLocator.GetMiniGame().Reset();
							pCLevel.IsMiniGameOpen = true;
							pCCommand.SetComplete(true);
						}else if(aszStringArray[0] == "TargetShooter"){
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[1]));
							pCStage = pCLocation.StageList[int.Parse(aszStringArray[2]) - 1];
							CServiceLocator.GetMiniGame().Reset();
							pCLevel.IsMiniGameOpen = true;
							pCCommand.SetComplete(true);
						}else if(aszStringArray[0] == "VendingMachine"){
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[1]));
							pCStage = pCLocation.StageList[int.Parse(aszStringArray[2]) - 1];
							CServiceLocator.GetMiniGame().Reset();
							pCLevel.IsMiniGameOpen = true;
							pCCommand.SetComplete(true);
						}else if(aszStringArray[0] == "ToiletSafe"){
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[1]));
							pCStage = pCLocation.StageList[int.Parse(aszStringArray[2]) - 1];
							CServiceLocator.GetMiniGame().Reset();
							pCLevel.IsMiniGameOpen = true;
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Unknown Mini-Game");
						}
						break;
					// Param1 is kept whole, commas and all, as the level's map message.
					case ActionType.SetMapMessage:
						pCLevel.SetMapMessage(new StringBuilder(aszStringArray[0]));
						pCCommand.SetComplete(true);
						break;
					case ActionType.ClearMapMessage:
						pCLevel.ClearMapMessage();
						pCCommand.SetComplete(true);
						break;
					// Completes once IsMiniGameOpen has been cleared; StartMiniGame is what sets
					// it.
					case ActionType.WaitForMiniGame:
						if(!pCLevel.IsMiniGameOpen)
						{
							pCCommand.SetComplete(true);
						}
						break;
					case ActionType.AddItemToInventory:
						// Param1 is "ActorOID[,AllowDuplicates]". With no second part, or with
						// false, an item is added only if no existing item refers to the same
						// actor object. With true, a new item is always added. An unknown actor
						// throws.
						CItem pCItem = new CItem();
						CActor pCActorFinal = null;
						bool bFound = false;
						
						pCActorFinal = pCLevel.FindActor(int.Parse(aszStringArray[0]));
						if(pCActorFinal != null)
						{
							// Set if Allow Duplicates
							if(aszStringArray.Length > 1 && bool.Parse(aszStringArray[1])){
								pCItem.Actor = pCActorFinal;
								pCLevel.ItemList.Add(pCItem);
							}else{
								foreach(CItem pCItem_ in pCLevel.ItemList){
									// Compare for Dups
									if(pCItem_.Actor == pCActorFinal){
										bFound = true;
										break;
									}
								}
								
								if(!bFound){
									pCItem.Actor = pCActorFinal;
									pCLevel.ItemList.Add(pCItem);
								}
							}
							
							pCCommand.SetComplete(true);
						}
						else
						{
							throw new Exception("Error: Actor NOT found!");
						}
						
						break;
					case ActionType.SelectMap:
						
						// Map numbers are 1-based: with three maps, "2" selects MapList[1], while
						// 0 or 4 throws.
						if((int.Parse(aszStringArray[0]) <= pCLevel.MapList.Count) && int.Parse(aszStringArray[0]) > 0){
							pCLevel.SelectedMap = pCLevel.MapList[int.Parse(aszStringArray[0]) - 1];
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Invalid Map Selected!");
						}
						break;
					case ActionType.RemoveItemFromInventory:
						bFound = false;
						
						// Removes only the first item that holds this actor. The break right after
						// Remove also ends the foreach, so enumeration never continues over the
						// list it has just changed. An actor with no item throws instead of
						// completing.
						pCActor = pCLevel.FindActor(int.Parse(aszStringArray[0]));
						if(pCActor != null)
						{
							foreach(CItem pCItem_ in pCLevel.ItemList){
								if(pCItem_.Actor == pCActor){
									bFound = true;
									pCLevel.ItemList.Remove(pCItem_);
									pCCommand.SetComplete(true);
									break;
								}
							}
							
							if(!bFound)
							{
								throw new Exception("Error: Unable to Find Item");
							}
						}
						else
						{
							throw new Exception("Error: Actor NOT found!");
						}
						
						break;
					case ActionType.EnableActConversations:
						// Find All Conversations with DayX in OID
						
						foreach(CConversation pCConversation_ in pCLevel.ConversationList)
						{
							// Conversation OIDs are grouped in blocks of 10000 per act number: "2"
							// matches OIDs 20000 through 29999, inclusive at the bottom and
							// exclusive at the top.
							if((pCConversation_.OID >= int.Parse(aszStringArray[0]) * 10000) && (pCConversation_.OID < (int.Parse(aszStringArray[0]) + 1) * 10000))
							{
								pCConversation_.IsDisabled = false;
							}
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.DisableActConversations:
						// Find All Conversations with DayX in OID
						
						foreach(CConversation pCConversation_ in pCLevel.ConversationList)
						{
							if((pCConversation_.OID >= int.Parse(aszStringArray[0]) * 10000) && (pCConversation_.OID < (int.Parse(aszStringArray[0]) + 1) * 10000))
							{
								pCConversation_.IsDisabled = true;
							}
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.UnlockConversationRange:
						
						foreach(CConversation pCConversation_ in pCLevel.ConversationList)
						{
							// The inclusive range comes from Param1 and Param2 directly, not from
							// the split array, so Param1 must hold one number. Conversations
							// flagged ExcludeWordCount are skipped.
							if((pCConversation_.OID >= int.Parse(pCCommand.Param1)) && (pCConversation_.OID <= int.Parse(pCCommand.Param2)))
							{
								if(!pCConversation_.ExcludeWordCount){
									pCConversation_.Unlock();
								}
							}
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.LockConversationRange:
						
						foreach(CConversation pCConversation_ in pCLevel.ConversationList)
						{
							if((pCConversation_.OID >= int.Parse(pCCommand.Param1)) && (pCConversation_.OID <= int.Parse(pCCommand.Param2)))
							{
								// Uses SetLock(1) instead of Lock(). Unlike the unlock range, this
								// applies to ExcludeWordCount conversations too.
								pCConversation_.SetLock(1);
							}
						}
						
						pCCommand.SetComplete(true);
						break;
					// Walks every map, location, stage and actor, not just the selected map, and
					// both hides and disables each actor.
					case ActionType.HideAllActors:
						
						// Find All Actors
						foreach(CMap pCMap_ in pCLevel.MapList)
						{
							foreach(CLocation pCLocation_ in pCMap_.LocationList)
							{
								foreach(CStage pCStage_ in pCLocation_.StageList)
								{
									foreach(CActor pCActor_ in pCStage_.ActorList)
									{
										pCActor_.Visible = false;
										pCActor_.Enabled = false;
									}
								}
							}
						}
						pCCommand.SetComplete(true);
						break;
					case ActionType.ShowActor:
						
						// Find All Actors
						foreach(CMap pCMap_ in pCLevel.MapList)
						{
							foreach(CLocation pCLocation_ in pCMap_.LocationList)
							{
								foreach(CStage pCStage_ in pCLocation_.StageList)
								{
									foreach(CActor pCActor_ in pCStage_.ActorList)
									{
										// Param1 is the actor OID and Param2 the visibility. The
										// break ends only the innermost loop, so the walk
										// continues through the remaining stages and maps and also
										// updates any other actor sharing that OID. An OID with no
										// actor still completes.
										if(pCActor_.OID == int.Parse(pCCommand.Param1)){
											pCActor_.Visible = bool.Parse(pCCommand.Param2);
											break;
										}
									}
								}
							}
						}
						pCCommand.SetComplete(true);
						break;
					case ActionType.LockLocationList:
						// Comma Delimited list
						// All Param1 contain Locations Oids to LOCK
						
						// Lock Current Selected Map Locations
						for(int i = 0; i < aszStringArray.Length; i++){
							// Locked behaves as a counter, so a location locked twice needs two
							// unlocks. OIDs that match no location on the selected map, and
							// locations without an active stage, are passed over without error.
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[i]));
							if(pCLocation != null && pCLocation.GetActiveStage() != null){
								pCLocation.Locked += 1;
							}
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.UnlockLocationList:
						// Comma Delimited list
						// All Param1 contain Locations Oids to UNLOCK
						
						// Unlock Current Selected Map Locations
						for(int i = 0; i < aszStringArray.Length; i++){
							// Decrements the same counter that LockLocationList raises, with no
							// clamping at zero.
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[i]));
							if(pCLocation != null && pCLocation.GetActiveStage() != null){
								pCLocation.Locked -= 1;
							}
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.DisableAutoMusicChanging:
						pCLevel.AllowMusicToChange = false;
						pCCommand.SetComplete(true);
						break;
					case ActionType.EnableAutoMusicChanging:
						pCLevel.AllowMusicToChange = true;
						pCCommand.SetComplete(true);
						break;
					// Each OID in the comma list gets its own search. bFlag breaks out of the
					// stage and location loops once a match is found, but the map loop has no such
					// check and keeps going. An OID that matches nothing throws after the earlier
					// OIDs in the list have already been shown.
					case ActionType.ShowActorList:
						// Comma Delimited List of Actors OIDs
						
						for(int i = 0; i < aszStringArray.Length; i++){
							bFlag = false;
							
							// Search for Actors
							foreach(CMap pCMap_ in pCLevel.MapList)
							{
								foreach(CLocation pCLocation_ in pCMap_.LocationList)
								{
									foreach(CStage pCStage_ in pCLocation_.StageList)
									{
										foreach(CActor pCActor_ in pCStage_.ActorList)
										{
											if(pCActor_.OID == int.Parse(aszStringArray[i])){
												pCActor_.Visible = true;
												bFlag = true;
												break;
											}
										}
										
										if(bFlag){
											break;
										}
									}
									
									if(bFlag){
										break;
									}
								}
							}
							
							if(!bFlag){
								throw new Exception("Error: Unable to find Actor = " + aszStringArray[i]);
							}
						}
						pCCommand.SetComplete(true);
						break;
					// Same search as ShowActorList, clearing Visible instead of setting it.
					case ActionType.HideActorList:
						// Comma Delimited List of Actors OIDs
						
						for(int i = 0; i < aszStringArray.Length; i++){
							bFlag = false;
							
							// Search for Actors
							foreach(CMap pCMap_ in pCLevel.MapList)
							{
								foreach(CLocation pCLocation_ in pCMap_.LocationList)
								{
									foreach(CStage pCStage_ in pCLocation_.StageList)
									{
										foreach(CActor pCActor_ in pCStage_.ActorList)
										{
											if(pCActor_.OID == int.Parse(aszStringArray[i])){
												pCActor_.Visible = false;
												bFlag = true;
												break;
											}
										}
										
										if(bFlag){
											break;
										}
									}
									
									if(bFlag){
										break;
									}
								}
							}
							
							if(!bFlag){
								throw new Exception("Error: Unable to find Actor = " + aszStringArray[i]);
							}
						}
						pCCommand.SetComplete(true);
						break;
					// Same search as ShowActorList, setting Enabled.
					case ActionType.EnableActorList:
						// Comma Delimited List of Actors OIDs
						
						for(int i = 0; i < aszStringArray.Length; i++){
							bFlag = false;
							
							// Search for Actors
							foreach(CMap pCMap_ in pCLevel.MapList)
							{
								foreach(CLocation pCLocation_ in pCMap_.LocationList)
								{
									foreach(CStage pCStage_ in pCLocation_.StageList)
									{
										foreach(CActor pCActor_ in pCStage_.ActorList)
										{
											if(pCActor_.OID == int.Parse(aszStringArray[i])){
												pCActor_.Enabled = true;
												bFlag = true;
												break;
											}
										}
										
										if(bFlag){
											break;
										}
									}
									
									if(bFlag){
										break;
									}
								}
							}
							
							if(!bFlag){
								throw new Exception("Error: Unable to find Actor = " + aszStringArray[i]);
							}
						}
						pCCommand.SetComplete(true);
						break;
					// Same search as ShowActorList, clearing Enabled.
					case ActionType.DisableActorList:
						// Comma Delimited List of Actors OIDs
						
						for(int i = 0; i < aszStringArray.Length; i++){
							bFlag = false;
							
							// Search for Actors
							foreach(CMap pCMap_ in pCLevel.MapList)
							{
								foreach(CLocation pCLocation_ in pCMap_.LocationList)
								{
									foreach(CStage pCStage_ in pCLocation_.StageList)
									{
										foreach(CActor pCActor_ in pCStage_.ActorList)
										{
											if(pCActor_.OID == int.Parse(aszStringArray[i])){
												pCActor_.Enabled = false;
												bFlag = true;
												break;
											}
										}
										
										if(bFlag){
											break;
										}
									}
									
									if(bFlag){
										break;
									}
								}
							}
							
							if(!bFlag){
								throw new Exception("Error: Unable to find Actor = " + aszStringArray[i]);
							}
						}
						pCCommand.SetComplete(true);
						break;
					case ActionType.SetBigHeadPositionX:
						
						// Big heads are addressed by 1-based position in GetBigHeadList: Param1
						// "2" with Param2 "300" sets the second head's x to 300 and keeps its y. A
						// position past the end changes nothing but still completes. Vector2 is a
						// value type, so the position is copied out, edited and assigned back.
						iIndex = 1;
						foreach(CBigHead pCBigHead in pCLevel.GetBigHeadList())
						{
							if(iIndex == int.Parse(pCCommand.Param1))
							{
								v2Position = Vector2.zero;
								
								// Set Position
								v2Position = pCBigHead.Position;
								v2Position.x = int.Parse(pCCommand.Param2);
								pCBigHead.Position = v2Position;
							}
							
							iIndex++;
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.SetBigHeadPositionY:
						
						iIndex = 1;
						foreach(CBigHead pCBigHead in pCLevel.GetBigHeadList())
						{
							if(iIndex == int.Parse(pCCommand.Param1))
							{
								v2Position = Vector2.zero;
								
								// Set Position
								v2Position = pCBigHead.Position;
								v2Position.y = int.Parse(pCCommand.Param2);
								pCBigHead.Position = v2Position;
							}
							
							iIndex++;
						}
						pCCommand.SetComplete(true);
						break;
					case ActionType.ShowBigHead:
						// Reads "Index,Visible" from Param1; for example, "1,false" hides the
						// first big head.
						iIndex = 1;
						foreach(CBigHead pCBigHead in pCLevel.GetBigHeadList())
						{
							if(iIndex == int.Parse(aszStringArray[0]))
							{
								pCBigHead.Visible = bool.Parse(aszStringArray[1]);
							}
							
							iIndex++;
						}
						pCCommand.SetComplete(true);
						break;
					case ActionType.EnableActor:
						
						// Find All Actors
						foreach(CMap pCMap_ in pCLevel.MapList)
						{
							foreach(CLocation pCLocation_ in pCMap_.LocationList)
							{
								foreach(CStage pCStage_ in pCLocation_.StageList)
								{
									foreach(CActor pCActor_ in pCStage_.ActorList)
									{
										// Same walk as ShowActor, with Param2 setting Enabled; an
										// OID with no actor still completes.
										if(pCActor_.OID == int.Parse(pCCommand.Param1)){
											pCActor_.Enabled = bool.Parse(pCCommand.Param2);
											break;
										}
									}
								}
							}
						}
							
						pCCommand.SetComplete(true);
						break;
					case ActionType.EnableSheep:
						
						pCPlayer.EnableSheep = bool.Parse(pCCommand.Param1);

						pCCommand.SetComplete(true);
						break;

					case ActionType.SetHamsterBallPosition: // int, int	
						// Set Position
						v2Position = Vector2.zero;
						// Takes "x,y" from Param1 and replaces both coordinates; int.Parse rejects
						// decimal values such as "10.5".
						v2Position = pCHamsterBall.Position;
						v2Position.x = int.Parse(aszStringArray[0]);
						v2Position.y = int.Parse(aszStringArray[1]);
						pCHamsterBall.Position = v2Position;

						pCCommand.SetComplete(true);
						break;

					case ActionType.SetHamsterBallToLocationPositionX:

						// Set Position
						v2Position = Vector2.zero;
						v2Position = pCHamsterBall.Position;

						// Copies only the x of the location's position and keeps the ball's
						// current y.
						v2Position.x = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[0])).Position.x;

						pCHamsterBall.Position = v2Position;

						pCCommand.SetComplete(true);
						break;

					case ActionType.ShowHamsterBall:
						pCHamsterBall.Visible = true; // bool

						pCCommand.SetComplete(true);
						break;

					case ActionType.LockHamsterBallMovement:
						pCHamsterBall.IsMovementLocked = true; // bool

						pCCommand.SetComplete(true);
						break;

					case ActionType.UnlockHamsterBallMovement:
						pCHamsterBall.IsMovementLocked = false; // bool

						pCCommand.SetComplete(true);
						break;

					case ActionType.HideHamsterBall:
						pCHamsterBall.Visible = false; // bool

						pCCommand.SetComplete(true);
						break;
					case ActionType.SetTrialOver:

						pCPlayer.TrialIsOver = true;

						pCCommand.SetComplete(true);
						break;
					case ActionType.LoadCredits:
						
						// Replaces the current state rather than adding one, passing the Credits
						// menu value as its argument.
						CGameManager.GetStateManager().SetState(typeof(CMainMenuState), (int) MainMenuEnum.Credits);
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.SetLocation:
						
						// Moves both the player and the sheep location to the same place. When a
						// location screen is supplied it is told to switch; without one, only the
						// model changes.
						pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(pCCommand.Param1));
						
						pCLevel.GetPlayer().Location = pCLocation;
						
						pCLevel.GetPlayer().SheepLocation = pCLocation;
						
						if(pLocationScreenAI != null){
							pLocationScreenAI.ChangeLocation(pCLocation);
						}
						
						pCCommand.SetComplete(true);
						break;
					case ActionType.SetActiveStage:
						// Accepts two argument forms: the OID in Param1 with the stage in Param2,
						// or "OID,Stage" packed into Param1. Param1 "4" with Param2 "2", and
						// Param1 "4,2", both set location 4's ActiveStage to 2. Three or more
						// parts throw.
						if(aszStringArray.Length == 1)
						{
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(pCCommand.Param1));
							pCLocation.ActiveStage = int.Parse(pCCommand.Param2);
							
							if(pLocationScreenAI != null){
								pLocationScreenAI.ChangeStage(pCLocation);
							}
							
							pCCommand.SetComplete(true);
						}
						else if(aszStringArray.Length == 2)
						{
							// Day 1 & 2 & 3 Exception Cases for Past Event
							pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[0]));
							pCLocation.ActiveStage = int.Parse(aszStringArray[1]);
							
							if(pLocationScreenAI != null){
								pLocationScreenAI.ChangeStage(pCLocation);
							}
							
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Invalid Number of Parameters = " + pCCommand.Action);
						}
						break;
					case ActionType.UnlockConversation:
						// A conversation flagged ExcludeWordCount is treated as not found and
						// throws; the same check guards LockConversation below.
						if(!pCLevel.GetConversation(int.Parse(pCCommand.Param1)).ExcludeWordCount){
							pCLevel.GetConversation(int.Parse(pCCommand.Param1)).Unlock();
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Unable to find Conversation = " + pCCommand.Param1);
						}
						break;
					case ActionType.LockConversation:
						if(!pCLevel.GetConversation(int.Parse(pCCommand.Param1)).ExcludeWordCount){
							pCLevel.GetConversation(int.Parse(pCCommand.Param1)).Lock();
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Unable to find Conversation = " + pCCommand.Param1);
						}
						break;
					case ActionType.LockConversationList:
						if(aszStringArray.Length > 0){
							for(int i = 0; i < aszStringArray.Length; i++){
								// OIDs are handled in list order, and the first one that is
								// missing or excluded throws, leaving the earlier ones already
								// locked.
								pCConversation = pCLevel.GetConversation(int.Parse(aszStringArray[i]));
								if((pCConversation != null) && (!pCConversation.ExcludeWordCount)){
									pCConversation.Lock();
								}else{
									throw new Exception("Error: Unable to find Conversation = " + aszStringArray[i]);
								}
							}
							
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: No Params provided!");
						}
						break;
					case ActionType.UnlockConversationList:
						if(aszStringArray.Length > 0){
							for(int i = 0; i < aszStringArray.Length; i++){
								pCConversation = pCLevel.GetConversation(int.Parse(aszStringArray[i]));
								if((pCConversation != null) && (!pCConversation.ExcludeWordCount)){
									pCConversation.Unlock();
								}else{
									throw new Exception("Error: Unable to find Conversation = " + aszStringArray[i]);
								}
							}
							
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: No Params provided!");
						}
						break;
					case ActionType.SetEndOfDay:
						
						// Raises the flag that WaitForEndOfDay consumes and also sets the player's
						// movement lock.
						pCLevel.IsEndOfDay = true;
						
						// Lock Player Movement
						pCLevel.GetPlayer().IsMovementLocked = true;
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.StartMiniGameSuccessBlock:
						
						// If the mini-game failed, this command and every pending command after
						// it, up to and including the first EndMiniGameSuccessBlock, are marked
						// complete, so the list resumes after the block. On success nothing is
						// skipped and the end marker later completes on its own. The scan stops at
						// the first end marker it meets, so blocks of one kind cannot be nested.
						if(!CServiceLocator.GetMiniGame().IsSuccess){
							
							// Clear Commands within the Success Block
							foreach(CCommand pCCommand_ in pCCommandList){
								if(pCCommand_.IsComplete())
									continue;

								if(pCCommand_.Action == ActionType.EndMiniGameSuccessBlock){
									// Mark Complete and then Exit Loop
									pCCommand_.SetComplete(true);
									break;
								}else{
									pCCommand_.SetComplete(true);
								}
							}
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.EndMiniGameSuccessBlock:
						
						pCCommand.SetComplete(true);
						break;
						
					// Skips unconditionally: everything from here through the next
					// EndTrialModeBlock is marked complete, so the block's contents are never run
					// here.
					case ActionType.StartTrialModeBlock:
						
						// Clear Pass State
						foreach(CCommand pCCommand_ in pCCommandList){
							if(pCCommand_.IsComplete())
								continue;
							
							if(pCCommand_.Action == ActionType.EndTrialModeBlock){
								// Mark Complete and then Exit Loop
								pCCommand_.SetComplete(true);
								break;
							}else{
								pCCommand_.SetComplete(true);
							}
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.EndTrialModeBlock:
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.StartMiniGameFailureBlock:
						
						// Mirrors the success block: on success the commands up to
						// EndMiniGameFailureBlock are skipped, and on failure they run.
						if(CServiceLocator.GetMiniGame().IsSuccess){
							
							// Clear Commands within Failure Block
							foreach(CCommand pCCommand_ in pCCommandList){
								if(pCCommand_.IsComplete())
									continue;
								
								if(pCCommand_.Action == ActionType.EndMiniGameFailureBlock){
									// Mark Complete and then Exit Loop
									pCCommand_.SetComplete(true);
									break;
								}else{
									pCCommand_.SetComplete(true);
								}
							}
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.EndMiniGameFailureBlock:
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.GotoTag: // string, bool
						
						// When Param2 is true, the list is walked from the start and every command
						// is marked complete up to and including the first Tag whose Param1 equals
						// this command's Param1, so execution resumes after that tag. If no tag
						// matches, the whole list ends up complete. A false Param2 makes this a
						// no-op.
						if(bool.Parse(pCCommand.Param2)){
							// Goto Tag ID
							foreach(CCommand pCCommand_ in pCCommandList){
								if((pCCommand_.Action == ActionType.Tag) && (pCCommand_.Param1 == pCCommand.Param1)) {
									pCCommand_.SetComplete(true);
									break;
								}else{
									pCCommand_.SetComplete(true);
								}
							}
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.Tag:// string
						pCCommand.SetComplete(true);
						break;

					case ActionType.TurnLightsOff: // int
						
						if(pLocationScreenAI != null){
							// Each call adds 1000/(Param1×60) to the alpha until it reaches 1.
							// With Param1 "100" the step is 1000/6000 ≈ 0.167, so about six calls
							// darken the screen fully; zero or a negative value goes straight to
							// 1. Throws when no location screen is supplied.
							float fAlphaLightsOut = pLocationScreenAI.GetLightsAlpha();
							
							if(float.Parse(pCCommand.Param1) > 0){
								fAlphaLightsOut += (1f / (float.Parse(pCCommand.Param1) * 60f)) * 1000f;
								if(fAlphaLightsOut >= 1.0f){
									fAlphaLightsOut = 1.0f;
									pCCommand.SetComplete(true);
								}
							}else{
								fAlphaLightsOut = 1.0f;
								pCCommand.SetComplete(true);
							}
							
							pLocationScreenAI.SetLightsAlpha(fAlphaLightsOut);
						}else{
							throw new Exception("Error: Command NOT Defined for Trailer Park Screen");
						}
						
						break;

					case ActionType.TurnLightsOn: // int
						
						if(pLocationScreenAI != null){
							// Uses the same step as TurnLightsOff, but subtracts it toward 0.
							float fAlphaLightsOut = pLocationScreenAI.GetLightsAlpha();
							
							if(float.Parse(pCCommand.Param1) > 0){
								fAlphaLightsOut -= (1f / (float.Parse(pCCommand.Param1) * 60f)) * 1000f;
								if(fAlphaLightsOut <= 0.0f){
									fAlphaLightsOut = 0.0f;
									pCCommand.SetComplete(true);
								}
							}else{
								fAlphaLightsOut = 0.0f;
								pCCommand.SetComplete(true);
							}
							
							pLocationScreenAI.SetLightsAlpha(fAlphaLightsOut);
						}else{
							throw new Exception("Error: Command NOT Defined for Trailer Park Screen");
						}
						
						break;

					case ActionType.SetQuestComplete: // int
						
						// Plays the alert at half volume and raises the counter that
						// WaitingForQuests compares against.
						CGameManager.GetAudioManager().PlaySound("Alert", 0.5f); // Play Sound Effect
						
						// Update Complete Quest Counter
						pCLevel.CompletedQuestCounter++;
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.ResetQuestCounter: // int
						pCLevel.CompletedQuestCounter = 0;

						pCCommand.SetComplete(true);
						break;

					case ActionType.WaitingForQuests: // int (Used by Barb at Day 2)

						// Stays pending until the counter reaches the first value; with "3", the
						// third SetQuestComplete since the last ResetQuestCounter lets it finish.
						if(pCLevel.CompletedQuestCounter >= int.Parse(aszStringArray[0])){
							pCCommand.SetComplete(true);
						}
						break;
						
					// Completes on its first call and does not wait.
					case ActionType.WaitForPurchase:
	
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.WaitForEndOfDay:

						// Clears IsEndOfDay as it completes, so one SetEndOfDay satisfies only one
						// wait.
						if(pCLevel.IsEndOfDay){
							pCLevel.IsEndOfDay = false;
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.JumpToActNumber:
						
						// Walks from the start of the list, marking each command complete and
						// counting WaitForEndOfDay commands; the Param1-th one is marked and the
						// walk stops. With "2", everything through the second WaitForEndOfDay is
						// skipped and the list resumes after it. With "0" or less, the first
						// WaitForEndOfDay ends the walk.
						int iStopCount = int.Parse(pCCommand.Param1);
						
						foreach(CCommand pCCommandFinal_ in pCCommandList){
							if(pCCommandFinal_.Action == ActionType.WaitForEndOfDay){
								iStopCount -= 1;
								if(iStopCount <= 0){
									pCCommandFinal_.SetComplete(true);
									break;
								}
							}
							
							// Clear Commands
							pCCommandFinal_.SetComplete(true);
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.PlaySound: // string, int, bool
						
						// Accepts either "Name,Volume,Loop" in Param1, or the name in Param1 and
						// the volume in Param2 with looping off. Volume is a percentage: 50
						// becomes 0.5.
						if(aszStringArray.Length == 3){
							CGameManager.GetAudioManager().PlaySoundInstance(aszStringArray[0], int.Parse(aszStringArray[1]) * 0.01f, bool.Parse(aszStringArray[2]));
						}else{
							CGameManager.GetAudioManager().PlaySoundInstance(pCCommand.Param1, int.Parse(pCCommand.Param2) * 0.01f, false);
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.PlayMusic: // string, int
						// Only the first comma part is used as the music name.
						CGameManager.GetAudioManager().PlayMusic(aszStringArray[0]);
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.StopMusic: // bool
						CGameManager.GetAudioManager().StopMusic();
						pCCommand.SetComplete(true);
						break;

					// Dereferences pLocationScreenAI without a null check, so this needs a
					// location screen; a null one throws.
					case ActionType.IgniteExplosion:  // Params - NONE
						
						// Spawn Explosion at Location
						pLocationScreenAI.SpawnLargeExplosion(0, 0);
						pCLevel.EnableExplosion = true;
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.WaitForSound: // bool
						
						// Stays pending for as long as the audio manager reports a sound instance
						// playing.
						if(!CGameManager.GetAudioManager().IsSoundInstancePlaying()){
							pCCommand.SetComplete(true);
						}
						break;
						
					// The field accumulates frame time across calls. With Param1 "2000" at 60
					// frames per second, the command completes on about the 121st call, when the
					// total first exceeds two seconds. The reset lets the next WaitForTimer start
					// from zero, and completion also clears the message flag that DisplayAct set.
					case ActionType.WaitForTimer: // int (milliseconds)
						
						// Increment the Elapsed Time
						m_tsWaitForTimerDelay += TimeSpan.FromSeconds(Time.deltaTime);
	
						// Wait and then Clear Message
						if(m_tsWaitForTimerDelay > TimeSpan.FromMilliseconds(double.Parse(pCCommand.Param1))){
							m_tsWaitForTimerDelay = TimeSpan.Zero;
							m_bUserMessageActive = false;
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.AddScreen:// int
						
						// Sets the player's location, raises InTrailer and switches to the
						// location state; WaitForExitTrailer then waits for InTrailer to go false.
						pCLevel.GetPlayer().Location = pCLevel.SelectedMap.FindLocationByOID(int.Parse(pCCommand.Param1));
						pCLevel.InTrailer = true;
						CGameManager.GetStateManager().SetState(typeof(CLocationState));
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.DisplayAct:
						// Setting Length to 0 empties each builder in place, so references already
						// handed out through the getters keep pointing at the new text. The
						// message flag stays set until a WaitForTimer completes.
						m_sbUserMessageText.Length = 0;
						m_sbUserMessageText.Append(pCCommand.Param1);
						m_sbUserMessageSecondaryText.Length = 0;
						m_sbUserMessageSecondaryText.Append(pCCommand.Param2);
						m_bUserMessageActive = true;
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.StartVibration:
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.StopVibration:
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.DecrementTrailerLock:
						pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(pCCommand.Param1));
						// While the location is missing or has no active stage, the command is not
						// completed, so it is retried on every call; SetLocationLock and
						// SetTrailerScene below behave the same way.
						if(pCLocation != null && pCLocation.GetActiveStage() != null){
							pCLocation.Locked -= 1;
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.SetLocationLock:// int (Location OID), int (Value)
						pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(pCCommand.Param1));
						if(pCLocation != null && pCLocation.GetActiveStage() != null){
							// Overwrites the lock counter outright, replacing any count built up
							// by LockLocationList.
							pCLocation.Locked = int.Parse(pCCommand.Param2);
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.SetTrailerScene:// int (Location OID), int (Scene ID)
						pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(pCCommand.Param1));
						if(pCLocation != null && pCLocation.GetActiveStage() != null){
							// Param2 is cast straight to StageTypeEnum; a number with no named
							// member is stored as is.
							pCLocation.GetActiveStage().StageType = (StageTypeEnum)(int.Parse(pCCommand.Param2));
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.WaitForExitTrailer: // Waits to Exit Trailer
						if(!pCLevel.InTrailer){
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.LockPlayerMovement:
						pCLevel.GetPlayer().IsMovementLocked = true;
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.UnlockPlayerMovement:
						pCLevel.GetPlayer().IsMovementLocked = false;
						pCCommand.SetComplete(true);
						break;

					case ActionType.SetLight:
						pCLevel.IsDark = false;
						pCCommand.SetComplete(true);
						break;

					case ActionType.SetDark:
						pCLevel.IsDark = true;
						pCCommand.SetComplete(true);
						break;

					// FindActor's result is used without a null check, so an unknown OID throws
					// here.
					case ActionType.RandomAlpha:
						// Set Actor Random Aplpha Attribute
						pCLevel.FindActor(int.Parse(pCCommand.Param1)).RandomAlpha = bool.Parse(pCCommand.Param2);
						pCCommand.SetComplete(true);
						break;

					// Actor Movement
					case ActionType.MoveActorToTargetPosition:
						
						// For Details:
						// http://stackoverflow.com/questions/3434672/calculate-x-y-coordinates-from-another-x-y-and-an-angle

						pCActor = pCLevel.FindActor(int.Parse(aszStringArray[0]));
						// Takes "OID,X,Y,Step" from Param1. The actor's Position stays fixed and
						// only Offset moves, so the current point is Position plus Offset. Each
						// call moves Offset one Step along the computed angle. Once the distance
						// is within Step, Offset is set so that Position plus Offset equals the
						// target exactly. For example, a distance of 8 with Step 10 snaps on the
						// first call.
						v2Offset = new Vector2();

						if(pCActor != null)
						{
							v2BasePosition.x = pCActor.Position.x;
							v2BasePosition.y = pCActor.Position.y;
							
							v2Offset.x = pCActor.Offset.x;
							v2Offset.y = pCActor.Offset.y;
							
							v2TargetPosition.x = int.Parse(aszStringArray[1]);
							v2TargetPosition.y = int.Parse(aszStringArray[2]);
							
							// Each moving call adds sin(angle)×Step to the offset's x and
							// subtracts cos(angle)×Step from its y.
							fAngle = CVectorUtility.CalculateAngleBetween(v2BasePosition + v2Offset, v2TargetPosition); // Range: -Pi to Pi rad
							fDistance = (float)CVectorUtility.CalculateDistance(v2BasePosition + v2Offset, v2TargetPosition);
							
							// Check Destination
							if(fDistance <= int.Parse(aszStringArray[3])){
								// We have arrived in close proximity
								
								// Use Offset to Locate the Difference and Offset this amount, in other words setting the actual target
								v2Offset = v2TargetPosition - v2BasePosition;
								
								pCActor.Offset = v2Offset;
								pCCommand.SetComplete(true);
							}else{

								// Move Actor
								v2Offset.x += (float)Math.Sin(fAngle) * int.Parse(aszStringArray[3]);
								v2Offset.y -= (float)Math.Cos(fAngle) * int.Parse(aszStringArray[3]);
								
								// Update Actor Offset
								pCActor.Offset = v2Offset;
							}
						}
						else
						{
							throw new Exception("Error: Actor NOT found!");
						}
						
						break;
	
					case ActionType.SetActorPosition:
						// Sets Position outright and leaves Offset untouched, so an actor moved
						// earlier by offset keeps that displacement.
						pCActor = pCLevel.FindActor(int.Parse(aszStringArray[0]));
						if(pCActor != null){
							v2Position.x = int.Parse(aszStringArray[1]);
							v2Position.y = int.Parse(aszStringArray[2]);
							pCActor.Position = v2Position;
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Actor NOT found!");
						}
						
						break;
						
					case ActionType.LockExit:
						
						pCLocation = pCLevel.SelectedMap.FindLocationByOID(int.Parse(aszStringArray[0]));
						// The stage is 1-based, as in StartMiniGame: "5,1,true" locks the exit of
						// location 5's first stage.
						pCStage = pCLocation.StageList[int.Parse(aszStringArray[1]) - 1];
						
						if(bool.Parse(aszStringArray[2])){
							pCStage.ExitLocked = true;
						}else{
							pCStage.ExitLocked = false;
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.OnMiniGameResult: // int, int (Success NextLine OID, Failure NextLine OID)
						
						pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(aszStringArray[CServiceLocator.GetMiniGame().IsSuccess ? 0 : 1]);
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.ClearInventory:
	
						// Clear Items
						pCLevel.ItemList.Clear();	// Clear/Reset
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.SetTruckScale: // int (Unity Scale)
						// The value is a percentage: "75" becomes 0.75.
						pCPlayer.TruckScale = int.Parse(aszStringArray[0]) * 0.01f; // Scale Range 0.0f to 1.0f

						pCCommand.SetComplete(true);
						break;
						
					// Truck Movement
					case ActionType.MoveTruckToTargetPosition: // int, int, int Move Truck to Target XY at Velocity (float % 100)
						
						// For Details:
						// http://stackoverflow.com/questions/3434672/calculate-x-y-coordinates-from-another-x-y-and-an-angle
						
						v2BasePosition.x = pCLevel.GetPlayer().TruckPosition.x;
						v2BasePosition.y = pCLevel.GetPlayer().TruckPosition.y;
						v2TargetPosition.x = int.Parse(aszStringArray[0]);
						v2TargetPosition.y = int.Parse(aszStringArray[1]);

						// The third value does double duty: it is added to TruckAngle as a spin
						// and also used as the movement step. The angle wraps only when above 360,
						// so 355 plus 10 gives 365, which is stored as 5. fAngle is then reused
						// for the heading to the target, which TruckAngle does not affect.
						fAngle = pCLevel.GetPlayer().TruckAngle;
						fAngle += int.Parse(aszStringArray[2]);

						if(fAngle > 360){
							fAngle -= 360;
						}

						pCLevel.GetPlayer().TruckAngle = fAngle;
						
						fAngle = CVectorUtility.CalculateAngleBetween(v2BasePosition, v2TargetPosition); // Range: -Pi to Pi rad
						// Snaps TruckPosition to the target once within one step; otherwise it
						// moves one step using the same sine and cosine rule as the actor move.
						fDistance = (float)CVectorUtility.CalculateDistance(v2BasePosition, v2TargetPosition);
						
						// Check Destination
						if(fDistance <= int.Parse(aszStringArray[2])){
							// We have arrived in close proximity
							pCLevel.GetPlayer().TruckPosition = v2TargetPosition;
							pCCommand.SetComplete(true);
						}else{
							
							// Move Actor
							v2BasePosition.x += (float)Math.Sin(fAngle) * int.Parse(aszStringArray[2]);
							v2BasePosition.y -= (float)Math.Cos(fAngle) * int.Parse(aszStringArray[2]);
							
							// Update Truck Position
							pCLevel.GetPlayer().TruckPosition = v2BasePosition;
						}
						
						break;
						
					case ActionType.SetTruckPosition: // int, int
						// Set Position
						v2Position = Vector2.zero;
						// Builds the position from zero with "x,y" instead of editing the old
						// value.
						v2Position.x = int.Parse(aszStringArray[0]);
						v2Position.y = int.Parse(aszStringArray[1]);
						pCPlayer.TruckPosition = v2Position;

						pCCommand.SetComplete(true);
						break;
						
					case ActionType.ShowTruck:// None
						// Sets visibility only; no case in this switch sets it back to false.
						pCPlayer.IsTruckVisible = true;
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.StopSound: // sound name (string)
						CGameManager.GetAudioManager().StopSound(aszStringArray[0]);
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.Comment:
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.OnCheckInventoryResult:// int, int, int (Actor OID, True NextLine OID, False NextLine OID)

						// Loads the third value as the default next line, then overwrites it with
						// the second value if any inventory item's actor has the OID given in the
						// first value. CommandOverride is set either way.
						pCConversation = pLocationScreenAI.GetActiveConversation();
						
						// False Result
						pCConversation.GetCurrentLine().CommandOverrideNextLineOID = int.Parse(aszStringArray[2]);
						pCConversation.GetCurrentLine().CommandOverride = true;
						
						// Validate Actor
						foreach(CItem pCItem_ in pCLevel.ItemList){
							
							// True Result
							if(pCItem_.Actor.OID == int.Parse(aszStringArray[0])){
								pCConversation.GetCurrentLine().CommandOverrideNextLineOID = int.Parse(aszStringArray[1]);
								pCConversation.GetCurrentLine().CommandOverride = true;
								break;
							}
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.ShowSuspectList:
						// The suspect screen takes the location screen's place until a tap closes it.
						pCLevel.InMenu = true;
						// Both objects are looked up by these exact names in the registry manager;
						// WaitForSuspectList checks the same suspect screen name.
						CGameManager.GetRegistryManager().Find("LocationScreen").SetActive(false);
						CGameManager.GetRegistryManager().Find("Suspect Screen").SetActive(true);
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.RemoveSuspect: // int (Suspect ID)
						// Marks the suspect as Cleared through the player rather than removing it
						// from a list.
						pCPlayer.SetSuspectState(int.Parse(aszStringArray[0]), SuspectStateEnum.Cleared);
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.EnableSuspectList:
						pCPlayer.IsSuspectListEnabled = true;
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.DisableSuspectList:
						pCPlayer.IsSuspectListEnabled = false;
						pCCommand.SetComplete(true);
						break;

					// Takes "x,y" from Param1 and replaces the sheep's position, as
					// SetTruckPosition does for the truck.
					case ActionType.SetSheepPosition: // int, int
						// Set Position
						pCSheep = pCLevel.GetSheep();
						v2Position = Vector2.zero;
						v2Position.x = int.Parse(aszStringArray[0]);
						v2Position.y = int.Parse(aszStringArray[1]);
						pCSheep.Position = v2Position;

						pCCommand.SetComplete(true);
						break;

					case ActionType.IfActorVisibleSetNextLine: // int, int, int (ActorID, TrueOID, FalseOID)
					
						pCActor = pCLevel.FindActor(int.Parse(aszStringArray[0]));
						
						// Sends the current line to the second value when the actor is visible and
						// to the third otherwise. An active conversation flagged ExcludeWordCount
						// is treated as missing and throws.
						if(pCActor.Visible){
							pCConversation = pLocationScreenAI.GetActiveConversation();
							if((pCConversation != null) && (!pCConversation.ExcludeWordCount)){
								pCConversation.GetCurrentLine().CommandOverrideNextLineOID = int.Parse(aszStringArray[1]);
								pCConversation.GetCurrentLine().CommandOverride = true;
							}else{
								throw new Exception("Error: Command " + pCCommand.Action + " Unable to find Conversation = " + aszStringArray[1]);
							}
						}else{
							pCConversation = pLocationScreenAI.GetActiveConversation();
							if((pCConversation != null) && (!pCConversation.ExcludeWordCount)){
								pCConversation.GetCurrentLine().CommandOverrideNextLineOID = int.Parse(aszStringArray[2]);
								pCConversation.GetCurrentLine().CommandOverride = true;
							}else{
								throw new Exception("Error: Command " + pCCommand.Action + " Unable to find Conversation = " + aszStringArray[2]);
							}
						}
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.WaitForSuspectList:

						// Completes once the suspect screen object is no longer active;
						// ShowSuspectList is what activates it.
						if(!CGameManager.GetRegistryManager().Find("Suspect Screen").activeSelf){
							pCCommand.SetComplete(true);
						}
						break;
						
					case ActionType.MoveSheepToTargetPosition:
						
						pCSheep = pCLevel.GetSheep();
						
						v2BasePosition.x = pCSheep.Position.x;
						v2BasePosition.y = pCSheep.Position.y;
						v2TargetPosition.x = int.Parse(aszStringArray[0]);
						v2TargetPosition.y = int.Parse(aszStringArray[1]);
						
						fAngle = CVectorUtility.CalculateAngleBetween(v2BasePosition, v2TargetPosition); // Range: -Pi to Pi rad
						fDistance = (float)CVectorUtility.CalculateDistance(v2BasePosition, v2TargetPosition);
						
						// Check Destination
						if(fDistance <= int.Parse(aszStringArray[2])){
							// We have arrived in close proximity
							pCSheep.Position = v2TargetPosition;
							pCCommand.SetComplete(true);
						}else{
							
							// The sheep's own Update runs only on calls that still move it, not on
							// the call that snaps it to the target. Arguments are "x,y,step", with
							// the same stepping as the truck.
							pCSheep.Update();
							
							// Move Actor
							v2BasePosition.x += (float)Math.Sin(fAngle) * int.Parse(aszStringArray[2]);
							v2BasePosition.y -= (float)Math.Cos(fAngle) * int.Parse(aszStringArray[2]);
							
							// Update Position
							pCSheep.Position = v2BasePosition;
						}
						
						break;
						
					case ActionType.ShowSheep: // None
						
						pCSheep = pCLevel.GetSheep();
						pCSheep.Visible = true;
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.HideSheep: // None
						
						pCSheep = pCLevel.GetSheep();
						pCSheep.Visible = false;
						
						pCCommand.SetComplete(true);
						break;

					case ActionType.EnableAutoExit: // string (Conversation OID)
						
						// Every conversation with this OID is changed, not just the first. If none
						// is found the command throws, and DisableAutoExit below does the same.
						bFlag = false;
						
						foreach(CConversation pCConversation_ in pCLevel.ConversationList){
							if(pCConversation_.OID == int.Parse(aszStringArray[0])){
								pCConversation_.AutoExitEnabled = true;
								bFlag = true;
							}
						}
						
						if(bFlag){
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Convervation Not Found = " + aszStringArray[0]);
						}
						
						break;

					case ActionType.DisableAutoExit: // string (Conversation OID)
						
						bFlag = false;
						
						foreach(CConversation pCConversation_ in pCLevel.ConversationList){
							if(pCConversation_.OID == int.Parse(aszStringArray[0])){
								pCConversation_.AutoExitEnabled = false;
								bFlag = true;
							}
						}
						
						if(bFlag){
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Convervation Not Found = " + aszStringArray[0]);
						}
						
						break;
						
					case ActionType.IfScoreGTParm1SetNextLine: // int, int
						// If Score holds a fraction, the cast truncates it toward zero, so 10.9
						// compares as 10. Only a match changes NextLineOID; otherwise the line
						// keeps its own next line.
						if((int)pCPlayer.Score > int.Parse(pCCommand.Param1)){
							pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(pCCommand.Param2);
						}
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.IfScoreLTParm1SetNextLine: // int, int
						if((int)pCPlayer.Score < int.Parse(pCCommand.Param1)){
							pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(pCCommand.Param2);
						}
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.IfScoreEQParm1SetNextLine: // int, int
						if((int)pCPlayer.Score == int.Parse(pCCommand.Param1)){
							pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(pCCommand.Param2);
						}
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.IfSheepEQParm1SetNextLine: // bool, int
						if(pCPlayer.MountedSheep == bool.Parse(pCCommand.Param1)){
							pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(pCCommand.Param2);
						}
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.IgniteMediumExplosion: // int, int (XY)
						
						v2Position = Vector2.zero;
						// Converts the given coordinates before spawning: (640,360) becomes (0,0)
						// and (0,0) becomes (-640,360), so y is flipped.
						v2Position.x = int.Parse(pCCommand.Param1) - 640;
						v2Position.y = 360 - int.Parse(pCCommand.Param2);
						
						// Spawn Explosion at Location
						pLocationScreenAI.SpawnSmallExplosion((int)v2Position.x, (int)v2Position.y);
						
						pCCommand.SetComplete(true);
						break;
						
					case ActionType.IfTruckWinsMiniGameGoto: // int OID, string (Mini-Game Name)
						
						if(pCCommand.Param1 == "TicTacToe"){
							// A tie goes to the truck here (>=), while IfKingWinsMiniGameGoto
							// needs a strict win, so exactly one of the pair branches for any
							// score. Param1 must be "TicTacToe".
							if(pCPlayer.TrucksWins >= pCPlayer.KingsWins){
								pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(pCCommand.Param2);
							}
							
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Unknown Mini-Game for Command IfTruckWinsMiniGameGoto");
						}
						break;
						
					case ActionType.IfKingWinsMiniGameGoto: // int OID, string (Mini-Game Name)
						
						if(pCCommand.Param1 == "TicTacToe"){
							if(pCPlayer.KingsWins > pCPlayer.TrucksWins){
								pLocationScreenAI.GetActiveConversation().GetCurrentLine().NextLineOID = int.Parse(pCCommand.Param2);
							}
							
							pCCommand.SetComplete(true);
						}else{
							throw new Exception("Error: Unknown Mini-Game for Command IfTruckWinsMiniGameGoto");
						}
						
						break;
						
					// ShowMessage and HideMessage both call the location screen without a null
					// check, so both need one.
					case ActionType.ShowMessage:// string (Message)
						
						// Show Message
						pLocationScreenAI.EnableMessage(pCCommand.Param1);
						
						pCCommand.SetComplete(true);
						break;
	
					case ActionType.HideMessage:
						
						// Hide Message Text Panel
						pLocationScreenAI.DisableMessage();
						
						pCCommand.SetComplete(true);
						break;
						
					default:
						// Any action without a case throws, so a new ActionType needs a case here
						// before scripts can use it.
						throw new Exception("Error: Command = " + pCCommand.Action + " NOT Found!");
				}
			}
		}
		
		/// <summary>
		/// Runs at most one command per call. List order is execution order, because commands
		/// already complete are passed over. When nothing is pending, idle time is counted instead.
		/// </summary>
		public void Update(List<CCommand> pCCommandList, LocationScreenAI pLocationScreenAI = null){
			
			// Declare
			CCommand pCCommandCurrent = null;
			// Stays true only when every command is complete, which includes an empty list.
			bool bCheck = true;
			
			// Get First Pending Command
			foreach(CCommand pCCommand in pCCommandList){
				if(!pCCommand.IsComplete()){
					bCheck = false;
					pCCommandCurrent = pCCommand;
					break;
				}
			}
			
			// If Command Found, Perform
			if(!bCheck)
			{
				// Only this one command runs, even if it completes at once; the next command waits
				// for the next call.
				Update(pCCommandCurrent, pCCommandList, pLocationScreenAI);
			}
			
			// Clear Commands. No Commands is Waiting
			if(bCheck){
				
				// Increment the Elapsed Time
				m_tsCommandDelay += TimeSpan.FromSeconds(Time.deltaTime);

				// At 60 frames per second about 18 to 19 idle calls pass before the total exceeds
				// 300 ms. Then the execute flag goes false and every command is set back to
				// pending, so the list replays from the top if it is updated again.
				if(m_tsCommandDelay > TimeSpan.FromMilliseconds(300)){
					m_bExecuteCommands = false;
					
					m_tsCommandDelay = TimeSpan.Zero;
					
					// Clear Commands
					foreach(CCommand pCCommand in pCCommandList){
						// Resetting to pending also undoes the completions made by block skipping,
						// GotoTag and JumpToActNumber.
						pCCommand.SetComplete(false);
					}
				}
			}
		}
	}
}
