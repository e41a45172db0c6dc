/*
 * Tests for CScriptActions, the interpreter for story-script commands, run against the shipped
 * level without a screen. xUnit builds a new instance for each test. Field initializers load a
 * fresh level and register it, and then the constructor registers a fresh initialized CMiniGame
 * that the mini-game commands read. Run drives a command list one frame per Update call, as the
 * map does, while some commands are still incomplete. Some tests call the single-command Update
 * overload directly with the level's own script list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using Xunit;

namespace Game.Tests
{
	/// <summary>The story-script rules, run on the shipped level without a screen.</summary>
	public class ScriptActionsTests
	{
		/// <summary>
		/// Field initializers run before the constructor body, so the level is registered before
		/// the mini game.
		/// </summary>
		private readonly CLevel m_pCLevel = TestLevel.Load();
		private readonly CScriptActions m_pActions = new CScriptActions();

		public ScriptActionsTests()
		{
			CMiniGame pCMiniGame = new CMiniGame();
			pCMiniGame.Initialize();
			CServiceLocator.Register(pCMiniGame);
		}

		private static CCommand C(ActionType pAction, string sParam1 = null, string sParam2 = null)
		{
			return new CCommand { Action = pAction, Param1 = sParam1, Param2 = sParam2 };
		}

		/// <summary>Runs the list as the map does, a frame a call, until it rests or the limit.</summary>
		private List<CCommand> Run(int iFrames, params CCommand[] pCommands)
		{
			List<CCommand> pList = pCommands.ToList();
			// Run stops as soon as every command is complete, so iFrames is only an upper bound.
			// Stopping early matters: the list runner rewinds a finished list after a while, which
			// would clear the completion the tests assert.
			for (int i = 0; i < iFrames && pList.Any(c => !c.IsComplete()); i++) m_pActions.Update(pList);
			return pList;
		}

		[Fact]
		public void SuccessFailureAndTrialBlocks()
		{
			// A local function, so each Run gets new commands. Commands keep their completion
			// state, and a reused set would already be complete.
			CCommand[] Blocks() => new[] {
				C(ActionType.StartMiniGameSuccessBlock), C(ActionType.ShowTruck), C(ActionType.EndMiniGameSuccessBlock),
				C(ActionType.StartMiniGameFailureBlock), C(ActionType.SetLight), C(ActionType.EndMiniGameFailureBlock),
				C(ActionType.StartTrialModeBlock), C(ActionType.EnableSuspectList), C(ActionType.EndTrialModeBlock) };
			CServiceLocator.GetMiniGame().IsSuccess = true;
			Run(20, Blocks());
			// On success the success block runs, so the truck shows, and the failure block is
			// skipped, so IsDark keeps its loaded value true. EnableSuspectList inside the trial
			// block does not run here.
			Assert.True(m_pCLevel.GetPlayer().IsTruckVisible);
			Assert.True(m_pCLevel.IsDark);
			Assert.False(m_pCLevel.GetPlayer().IsSuspectListEnabled);

			m_pCLevel.GetPlayer().IsTruckVisible = false;
			CServiceLocator.GetMiniGame().IsSuccess = false;
			// On failure the success block is skipped, and SetLight in the failure block clears
			// IsDark.
			Run(20, Blocks());
			Assert.False(m_pCLevel.GetPlayer().IsTruckVisible);
			Assert.False(m_pCLevel.IsDark);
		}

		[Fact]
		public void GotoTagAndJumpToActNumberSkipAhead()
		{
			// GotoTag with "true" jumps to the "Later" tag, so ShowTruck never runs, while
			// SetLight after the tag does.
			List<CCommand> pList = Run(20, C(ActionType.GotoTag, "Later", "true"), C(ActionType.ShowTruck), C(ActionType.Tag, "Later"), C(ActionType.SetLight));
			Assert.False(m_pCLevel.GetPlayer().IsTruckVisible);
			Assert.False(m_pCLevel.IsDark);

			pList = m_pCLevel.ScriptCommandList;
			// JumpToActNumber 2 completes everything through the second WaitForEndOfDay and stops
			// just before the "ACT 3" tag.
			m_pActions.Update(C(ActionType.JumpToActNumber, "2"), pList, null);
			// ElementAt(1) picks the second WaitForEndOfDay in the list.
			int iSecondWait = pList.Select((c, i) => (c, i)).Where(p => p.c.Action == ActionType.WaitForEndOfDay).ElementAt(1).i;
			Assert.All(pList.Take(iSecondWait + 1), c => Assert.True(c.IsComplete()));
			Assert.Equal(ActionType.Tag, pList[iSecondWait + 1].Action);
			Assert.Equal("ACT 3", pList[iSecondWait + 1].Param1);
			Assert.False(pList[iSecondWait + 1].IsComplete());
		}

		[Fact]
		public void LockListsAndConversationRanges()
		{
			Run(5, C(ActionType.LockLocationList, "1,4"), C(ActionType.UnlockLocationList, "2"));
			CMap pCMap = m_pCLevel.SelectedMap;
			// Locations 1 and 4 become locked (1). Location 2, loaded as 1, is unlocked to 0, and
			// 3 stays 0.
			Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { 1, 2, 3, 4 }.Select(i => pCMap.FindLocationByOID(i).Locked));

			m_pCLevel.GetConversation(10003).ExcludeWordCount = true;
			Run(5, C(ActionType.LockConversationRange, "10002", "10004"));
			// The range is inclusive at both ends and also locks 10003, whose ExcludeWordCount
			// flag is set.
			Assert.True(new[] { 10002, 10003, 10004 }.All(i => m_pCLevel.GetConversation(i).IsLocked()));
			Assert.False(m_pCLevel.GetConversation(10005).IsLocked());
			Run(5, C(ActionType.UnlockConversationRange, "10001", "10004"));
			Assert.False(m_pCLevel.GetConversation(10002).IsLocked());
			// Unlocking 10001 through 10004 frees 10002, but 10003, marked ExcludeWordCount, stays
			// locked.
			Assert.True(m_pCLevel.GetConversation(10003).IsLocked());
			// 10001 was never locked, yet after the unlock its lock reads -1.
			Assert.Equal(-1, m_pCLevel.GetConversation(10001).GetLock());
		}

		[Fact]
		public void InventoryAddAndRemove()
		{
			Run(5, C(ActionType.AddItemToInventory, "103"), C(ActionType.AddItemToInventory, "103"));
			// Adding 103 twice appends it once, after 303 and 304. A second parameter of "true"
			// allows the duplicate.
			Assert.Equal(new[] { 303, 304, 103 }, m_pCLevel.ItemList.Select(i => i.Actor.OID));
			Run(5, C(ActionType.AddItemToInventory, "103,true"));
			Assert.Equal(2, m_pCLevel.ItemList.Count(i => i.Actor.OID == 103));
			Run(5, C(ActionType.RemoveItemFromInventory, "103"));
			// RemoveItemFromInventory removes one copy, not all of them.
			Assert.Single(m_pCLevel.ItemList, i => i.Actor.OID == 103);
			Run(5, C(ActionType.ClearInventory));
			Assert.Empty(m_pCLevel.ItemList);
			Assert.Throws<Exception>(() => Run(5, C(ActionType.RemoveItemFromInventory, "103")));
			// Removing an item not in the inventory, or adding an unknown actor, throws a plain
			// Exception.
			Assert.Throws<Exception>(() => Run(5, C(ActionType.AddItemToInventory, "999")));
		}

		[Fact]
		public void ActorListsAndAnUnknownActor()
		{
			// Actor parameters are comma-separated OID lists.
			Run(5, C(ActionType.HideActorList, "101,102"), C(ActionType.DisableActorList, "103"));
			Assert.False(m_pCLevel.FindActor(101).Visible || m_pCLevel.FindActor(102).Visible);
			Assert.False(m_pCLevel.FindActor(103).Enabled);
			Run(5, C(ActionType.ShowActorList, "101"), C(ActionType.EnableActorList, "103"));
			Assert.True(m_pCLevel.FindActor(101).Visible && m_pCLevel.FindActor(103).Enabled);
			Assert.False(m_pCLevel.FindActor(102).Visible);
			// One unknown OID in the list makes the command throw.
			Assert.Throws<Exception>(() => Run(5, C(ActionType.ShowActorList, "101,999")));
		}

		[Fact]
		public void WaitsHoldTheScriptUntilTheirCondition()
		{
			CCommand pTimer = C(ActionType.WaitForTimer, "500");
			Run(29, pTimer);
			Assert.False(pTimer.IsComplete());
			// Run on the same command resumes its timer, so "500" is still waiting after 29 frames
			// and completes within two more.
			Run(2, pTimer);
			Assert.True(pTimer.IsComplete());

			m_pCLevel.GetPlayer().SetPlayersDestination(m_pCLevel.SelectedMap.FindLocationByOID(1));
			CCommand pArrive = C(ActionType.WaitForAvatarTargetLocation);
			Run(5, pArrive);
			Assert.False(pArrive.IsComplete());
			// Clearing the destination counts as arrival for WaitForAvatarTargetLocation.
			m_pCLevel.GetPlayer().DestinationLocation = null;
			Run(5, pArrive);
			Assert.True(pArrive.IsComplete());

			CCommand pDay = C(ActionType.WaitForEndOfDay), pGame = C(ActionType.WaitForMiniGame), pQuests = C(ActionType.WaitingForQuests, "2");
			m_pCLevel.IsMiniGameOpen = true;
			Run(5, pGame, pDay, pQuests);
			Assert.False(pGame.IsComplete());
			m_pCLevel.IsMiniGameOpen = false;
			Run(5, pGame, pDay, pQuests);
			Assert.True(pGame.IsComplete());
			// WaitForMiniGame finishes once the mini game closes. WaitForEndOfDay still waits
			// because IsEndOfDay is false.
			Assert.False(pDay.IsComplete());
			m_pCLevel.IsEndOfDay = true;
			Run(5, pGame, pDay, pQuests);
			Assert.True(pDay.IsComplete());
			// WaitForEndOfDay consumes the flag: it completes and sets IsEndOfDay back to false.
			Assert.False(m_pCLevel.IsEndOfDay);
			m_pCLevel.CompletedQuestCounter = 2;
			Run(5, pGame, pDay, pQuests);
			// WaitingForQuests "2" completes once CompletedQuestCounter reaches 2.
			Assert.True(pQuests.IsComplete());
		}

		[Fact]
		public void ListRunnerRewindsAfter300ms()
		{
			List<CCommand> pList = new List<CCommand> { C(ActionType.SetLight), C(ActionType.Comment) };
			m_pActions.Update(pList);
			m_pActions.Update(pList);
			// Each Update completes one command, so two calls finish both.
			Assert.All(pList, c => Assert.True(c.IsComplete()));
			for (int i = 0; i < 18; i++) m_pActions.Update(pList);
			Assert.True(m_pActions.GetExecuteCommands());
			// For 18 more calls the finished list stays complete and GetExecuteCommands stays
			// true.
			Assert.All(pList, c => Assert.True(c.IsComplete()));
			m_pActions.Update(pList);
			Assert.False(m_pActions.GetExecuteCommands());
			// On the next call the runner rewinds the list: every command is incomplete again and
			// the execute flag is false.
			Assert.All(pList, c => Assert.False(c.IsComplete()));
		}

		[Fact]
		public void UnknownCommandsThrow()
		{
			// An undefined action value, StartMiniGame "Chess" and SelectMap "2" each throw a
			// plain Exception.
			Assert.Throws<Exception>(() => m_pActions.Update(C((ActionType)0), new List<CCommand>(), null));
			Assert.Throws<Exception>(() => m_pActions.Update(C(ActionType.StartMiniGame, "Chess"), new List<CCommand>(), null));
			Assert.Throws<Exception>(() => m_pActions.Update(C(ActionType.SelectMap, "2"), new List<CCommand>(), null));
		}
	}
}
