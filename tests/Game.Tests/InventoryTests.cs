/*
 * Xunit tests that drive the inventory screen through a scripted player, using taps, named
 * buttons, arrow keys and waits counted in frames. After each step they check four things: the
 * state manager's current state, the level model from the service locator, which objects are
 * drawn, and the text log. Most tests start through LocationTests.Ready, so the avatar is in the
 * trailer with the entry conversation over. The frame counts given to Wait are the time each
 * animation or transition gets before a check. The last test loads a level directly instead of
 * playing to it.
 */
using System.Linq;
using Host;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using Xunit;

namespace Game.Tests
{
	public class InventoryTests
	{
		/// <summary>
		/// Taken from LocationTests so the point that advances a dialogue line is defined in one
		/// place.
		/// </summary>
		private const float NextX = LocationTests.NextX, NextY = LocationTests.NextY;

		/// <summary>In the trailer, past the entry conversation, with the inventory screen open.</summary>
		private static Player OpenInventory()
		{
			// Ready passes no swipe, so this is the trailer with the answer "Get going" already
			// chosen.
			Player pPlayer = LocationTests.Ready();
			pPlayer.Button("Inventory");
			pPlayer.Wait(2);
			// The state manager's GetStateManager returns the state now running, which is why the
			// type check is made on it.
			Assert.IsType<CInventoryState>(CGameManager.GetStateManager().GetStateManager());
			Assert.True(CServiceLocator.GetLevel().IsInventoryOpen);
			// Item2 being drawn shows that at least two inventory slots are filled before a test
			// starts.
			Assert.True(TestGame.Drawn("InventoryPanel") && TestGame.Drawn("Item2"));
			return pPlayer;
		}

		private static CLevel Level { get { return CServiceLocator.GetLevel(); } }

		[Fact]
		public void TwoPartsCombineIntoTheResult()
		{
			Player pPlayer = OpenInventory();
			// Combine needs 12 frames to settle; until a second part is picked, only the first
			// highlight is drawn.
			pPlayer.Button("Combine");
			pPlayer.Wait(12);
			Assert.True(TestGame.Drawn("ItemCombineHighlight1"));
			Assert.False(TestGame.Drawn("ItemCombineHighlight2"));
			// The arrow moves the use highlight to the next slot; its x is then compared with
			// Item2's x.
			pPlayer.Key(KeyCode.RightArrow);
			pPlayer.Wait(2);
			Assert.Equal(TestGame.Find<Transform>("Item2").position.x, TestGame.Find<Transform>("ItemUseHighlight").position.x);
			// Splitting the log on 'Hammering' and skipping the text before the first match leaves
			// nothing when the sound has not played yet, so the later Contains proves the second
			// Combine played it.
			Assert.Empty(TestGame.Log.ToString().Split("'Hammering'").Skip(1));
			pPlayer.Button("Combine");
			pPlayer.Wait(2);
			Assert.True(TestGame.Drawn("ItemCombineHighlight2"));
			Assert.Contains("Sound: plays 'Hammering' on SoundSource1", TestGame.Log.ToString());
			// Both parts, 303 and 304, stay in the list while the combine plays out; 70 frames
			// later they are replaced by the single result, 305.
			Assert.Equal(new[] { 303, 304 }, Level.ItemList.Select(i => i.Actor.OID));
			pPlayer.Wait(70);
			Assert.Equal(new[] { 305 }, Level.ItemList.Select(i => i.Actor.OID));
			Assert.Contains("Item1  Pipe.Gun", pPlayer.Show());
			Assert.False(TestGame.Drawn("Item2") || TestGame.Drawn("ItemCombineHighlight1"));
		}

		[Fact]
		public void MoreItemsThanSpritesShowTheFirstEight()
		{
			Player pPlayer = LocationTests.Ready();
			// The seven copies share the first item's actor, so the two starting items become
			// nine, one more than the eight slots checked here.
			for (int i = 0; i < 7; i++) Level.ItemList.Add(new CItem { Actor = Level.ItemList[0].Actor });
			pPlayer.Button("Inventory");
			pPlayer.Wait(2);
			Assert.IsType<CInventoryState>(CGameManager.GetStateManager().GetStateManager());
			Assert.True(TestGame.Drawn("Item8"));
		}

		[Fact]
		public void ASelectedItemIsUsedOnAnActor()
		{
			Player pPlayer = OpenInventory();
			pPlayer.Button("Combine");
			pPlayer.Wait(12);
			pPlayer.Key(KeyCode.RightArrow);
			pPlayer.Button("Combine");
			// 72 frames covers the 70-frame combine plus the 2 used elsewhere to settle the
			// screen.
			pPlayer.Wait(72);
			pPlayer.Button("Action");
			pPlayer.Wait(3);
			Assert.Equal(305, Level.SelectedItem.Actor.OID);
			Assert.False(Level.IsInventoryOpen);
			Assert.False(TestGame.Drawn("InventoryPanel"));
			Assert.Contains("MouseItem  Pipe.Gun", pPlayer.Show());
			Assert.Equal(StageStateEnum.WaitingForUseMouseInput, LocationTests.State());
			// The tap uses the held item on the actor at that point; the reply checked next is
			// Buddy's line.
			pPlayer.Tap(500, 340);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == "BUDDY: A pipe gun? Put that thing away before somebody gets hurt."));
			pPlayer.Tap(NextX, NextY);
			Assert.True(TestGame.Until(pPlayer, () => LocationTests.State() == StageStateEnum.WaitingForMouseInput));
			// Once the reply is dismissed, the item is dropped and the cursor sprite for it is
			// hidden.
			Assert.Null(Level.SelectedItem);
			Assert.False(TestGame.Drawn("MouseItem"));
		}

		[Fact]
		public void AViewableItemIsViewedUntilUseOrBack()
		{
			Player pPlayer = OpenInventory();
			// The first item is viewable, so Action while viewing keeps the inventory open, and
			// Use followed by View then Back returns to the plain inventory state.
			pPlayer.Button("View");
			pPlayer.Wait(2);
			pPlayer.Button("Action");
			pPlayer.Wait(2);
			Assert.True(Level.IsInventoryOpen);
			pPlayer.Button("Use");
			pPlayer.Wait(2);
			pPlayer.Button("View");
			pPlayer.Wait(2);
			pPlayer.Button("Back");
			pPlayer.Wait(2);
			Assert.IsType<CInventoryState>(CGameManager.GetStateManager().GetStateManager());

			// The tape is not viewable: View does nothing and Action picks it.
			pPlayer.Key(KeyCode.RightArrow);
			pPlayer.Wait(2);
			pPlayer.Button("View");
			pPlayer.Wait(2);
			pPlayer.Button("Action");
			pPlayer.Wait(3);
			Assert.False(Level.IsInventoryOpen);
			// The tape is the second item, 304, reached with the one arrow press above.
			Assert.Equal(304, Level.SelectedItem.Actor.OID);
		}

		[Fact]
		public void BackLeavesTheInventoryWithNothingSelected()
		{
			Player pPlayer = OpenInventory();
			pPlayer.Button("Back");
			pPlayer.Wait(3);
			Assert.False(Level.IsInventoryOpen);
			Assert.Null(Level.SelectedItem);
			Assert.Equal(StageStateEnum.WaitingForMouseInput, LocationTests.State());
		}

		[Fact]
		public void TheSuspectScreenShowsAClearedSuspectAndClosesOnATap()
		{
			// AskClerk(400) picks the topic at x 400, which clears suspect 1 and then opens the
			// suspect screen.
			Player pPlayer = LocationTests.AskClerk(400);
			Assert.True(TestGame.Until(pPlayer, () => LocationTests.State() == StageStateEnum.WaitingForAnswerInput));
			Assert.Equal(SuspectStateEnum.Cleared, Level.GetPlayer().GetSuspectState(1));
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(3);
			Assert.NotNull(GameObject.Find("Suspect Screen"));
			Assert.Null(GameObject.Find("LocationScreen"));
			// Only the cleared suspect's head is crossed; the second head stays plain.
			Assert.True(TestGame.Drawn("Head-Cross.1"));
			Assert.False(TestGame.Drawn("Head-Cross.2"));
			Assert.True(Level.InMenu);
			// Sixty frames with no tap still leave the location screen unbuilt, so the suspect
			// screen waits for input.
			pPlayer.Wait(60);
			Assert.Null(GameObject.Find("LocationScreen"));

			// A tap anywhere, here the screen centre, closes it and the conversation continues.
			pPlayer.Tap(640, 360);
			pPlayer.Wait(2);
			Assert.Null(GameObject.Find("Suspect Screen"));
			Assert.False(Level.InMenu);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == "CLERK: The others are still under suspicion."));
		}

		[Fact]
		public void BothBigHeadsStartAtTheirResetPoint()
		{
			// Reset on a fresh CBigHead gives the reference position that every loaded head must
			// match.
			CLevel pCLevel = TestLevel.Load();
			CBigHead pReset = new CBigHead();
			pReset.Reset();
			Assert.All(pCLevel.GetBigHeadList(), h => Assert.Equal(pReset.Position, h.Position));
		}
	}
}
