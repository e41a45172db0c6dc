/*
 * Tests of the location screen, plus helpers the other test classes use to reach a given point in
 * play. The helpers build on one another: MapTests.PlayAct starts the chosen act, Enter can first
 * swipe to a neighbouring place, then taps the avatar to go in and waits for the entry line. Ready
 * then plays the entry conversation to its end, and AskClerk does the same kind of chain for the
 * act 2 clerk. State reads the location screen's private stage state through reflection, and
 * Buttons lists the dialog box's answer texts. The tests then check fades, dialogue lines, logged
 * sounds and particles, drawn objects and the moves between the location and map states.
 */
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using Xunit;

namespace Game.Tests
{
	public class LocationTests
	{
		/// <summary>
		/// The tap point for the Next button, which advances a dialogue line; the other test
		/// classes use it too.
		/// </summary>
		public const float NextX = 640, NextY = 600;

		/// <summary>Act 1, walked (by swipe from the trailer) to the place given, entered, and its
		/// entry line reached.</summary>
		public static Player Enter(string sSwipe = null)
		{
			Player pPlayer = MapTests.PlayAct(1);
			if (sSwipe != null)
			{
				pPlayer.Run(sSwipe);
				// 120 frames lets the walk end, as MapTests.SwipeWalksToTheLinkedPlace shows for
				// the same swipe.
				pPlayer.Wait(120);
			}
			// On the map, a tap on the avatar at 640,273 enters the place it stands at.
			pPlayer.Tap(640, 273);
			pPlayer.Wait(80);
			return pPlayer;
		}

		/// <summary>Entered, and the entry conversation played to its end (in the trailer, with
		/// the answer "Get going"): free to tap.</summary>
		public static Player Ready(string sSwipe = null)
		{
			Player pPlayer = Enter(sSwipe);
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			// Only the trailer's entry conversation asks a question here: 880,205 is the
			// right-hand answer button, "Get going", while 400,205 picks "Ask where to look".
			if (sSwipe == null)
			{
				pPlayer.Tap(880, 205);
				pPlayer.Wait(60);
				pPlayer.Tap(NextX, NextY);
				pPlayer.Wait(40);
			}
			return pPlayer;
		}

		/// <summary>Act 2, in the shop, the clerk asked about the topic button at TX,TY.</summary>
		public static Player AskClerk(float tx)
		{
			Player pPlayer = MapTests.PlayAct(2);
			// In act 2, holding RightArrow for 100 frames walks to place 2, which is unlocked in
			// that act.
			pPlayer.Key(KeyCode.RightArrow, 100);
			pPlayer.Tap(640, 273);
			pPlayer.Wait(80);
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			// The first tap picks the clerk and opens the topic row; the next tap picks a topic at
			// x tx on the button row at y 205.
			pPlayer.Tap(640, 340);
			pPlayer.Wait(5);
			pPlayer.Tap(tx, 205);
			return pPlayer;
		}

		public static StageStateEnum State()
		{
			LocationScreenAI pAI = TestGame.Find<LocationScreenAI>("LocationScreen");
			// If the private field is renamed, GetField returns null and GetValue then throws,
			// failing every test that uses State.
			return (StageStateEnum)typeof(LocationScreenAI).GetField("m_pStageStateEnum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pAI);
		}

		private static string[] Buttons()
		{
			// When no location screen exists this returns an empty array. Otherwise it returns the
			// text of every text mesh under DialogBox except the one matching the dialog label,
			// which leaves the answer buttons.
			return Object.FindObjectOfType(typeof(LocationScreenAI)) == null ? new string[0]
				: GameObject.Find("DialogBox").GetComponentsInChildren(typeof(tk2dTextMesh)).Select(t => ((tk2dTextMesh)t).text).Where(s => s != TestGame.Text("DialogLabel")).ToArray();
		}

		[Fact]
		public void EnteringPlaysTheStagesConversation()
		{
			Player pPlayer = MapTests.PlayAct(1);
			pPlayer.Tap(640, 273);
			// The fade is fully opaque on the frame of entry and clear 80 frames later.
			Assert.Equal(1f, TestGame.Find<tk2dSprite>("LocationFade").color.a);
			pPlayer.Wait(80);
			Assert.Equal(0f, TestGame.Find<tk2dSprite>("LocationFade").color.a);
			string sScreen = pPlayer.Show();
			// Show lists each drawn object as its name, two spaces, then its sprite or texture
			// name, position and size.
			Assert.Contains("Background  KingsTrailerWithClosedDoor  at 0,0 size 1280x720", sScreen);
			Assert.Contains("Actor(Clone)  Buddy  at 400,180", sScreen);
			Assert.Contains("Actor(Clone)  Sofa", sScreen);
			Assert.Equal("BUDDY: Morning, King! Somebody walked off with my wrench.", TestGame.Text("DialogLabel"));
			Assert.Contains("Sound: plays 'Line.Buddy.01' on VoiceSource", TestGame.Log.ToString());
			Assert.Equal(StageStateEnum.WaitingForAnswerInput, State());

			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			Assert.Equal("KING: What do you want to do?", TestGame.Text("DialogLabel"));
			Assert.Equal(new[] { "Ask where to look", "Get going" }, Buttons());

			// Choosing the first answer shows the message with the dialog box hidden; 40 frames
			// later the message is gone and the dialogue goes on.
			pPlayer.Tap(400, 205);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Drawn("LocationMessage")));
			Assert.Equal("Try the bar, west of here.", TestGame.Text("LocationMessage"));
			Assert.False(TestGame.Drawn("DialogBox"));
			pPlayer.Wait(40);
			Assert.False(TestGame.Drawn("LocationMessage"));
			Assert.Equal("BUDDY: Bring it back and I owe you one.", TestGame.Text("DialogLabel"));
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			// At the end of the conversation the screen waits for free taps, with the back,
			// inventory and pointer controls shown.
			Assert.Equal(StageStateEnum.WaitingForMouseInput, State());
			Assert.True(TestGame.Drawn("BackButton"));
			Assert.True(TestGame.Drawn("InventoryButton"));
			Assert.True(TestGame.Drawn("MousePointer"));
		}

		[Fact]
		public void PersonsTopicsAThingsConversationAndTheCursor()
		{
			// With a swipe given, Ready skips the trailer's answer step.
			Player pPlayer = Ready("swipe 600 300 300 300");
			// Feeding a position with no press moves the pointer only. Two frames let the hover
			// register, turning the pointer yellow over the person.
			Input.Feed(new Vector2(400, 340), false, null, null, null);
			Engine.Frame();
			Engine.Frame();
			Assert.Equal(Color.yellow, TestGame.Find<tk2dSprite>("MousePointer").color);
			pPlayer.Tap(400, 340);
			pPlayer.Wait(3);
			Assert.Equal("Ask About:", TestGame.Text("DialogLabel"));
			Assert.Equal(new[] { "The shooting range", "The full game" }, Buttons());
			Assert.True(TestGame.Drawn("CloseButton"));
			// The tap at 1100,280 closes the topic list, which empties the buttons and hides the
			// dialog box.
			pPlayer.Tap(1100, 280);
			pPlayer.Wait(3);
			Assert.Empty(Buttons());
			Assert.False(TestGame.Drawn("DialogBox"));

			// Tapping the jukebox plays its line, an alert sound and music on the second music
			// source.
			pPlayer.Tap(900, 300);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == "KING: An old jukebox. It only plays one song."));
			Assert.Contains("Sound: plays 'Alert' on SoundSource1", TestGame.Log.ToString());
			Assert.Contains("Sound: plays 'TPK.2-Menu.Music' on MusicSource2", TestGame.Log.ToString());
		}

		[Fact]
		public void AnItemFromTheInventoryUsedOnAnActor()
		{
			Player pPlayer = Ready("swipe 600 300 300 300");
			// Taking the thing at 700,160 adds actor 103 to the inventory and hides it in the
			// scene.
			pPlayer.Tap(700, 160);
			pPlayer.Wait(60);
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			CLevel pCLevel = CServiceLocator.GetLevel();
			Assert.Equal(new[] { 303, 304, 103 }, pCLevel.ItemList.Select(i => i.Actor.OID));
			Assert.False(pCLevel.FindActor(103).Visible);

			// 60,60 opens the inventory. Splitting Show on the slot name and subtracting one
			// counts the slots, one for each of the three items.
			pPlayer.Tap(60, 60);
			pPlayer.Wait(2);
			Assert.Equal(3, pPlayer.Show().Split("InventorySlot(Clone)").Length - 1);
			// The slot at 300,280 holds actor 103; picking it closes the inventory and shows the
			// held item with a cancel button.
			pPlayer.Tap(300, 280);
			pPlayer.Wait(2);
			Assert.Equal(103, pCLevel.SelectedItem.Actor.OID);
			Assert.False(pCLevel.IsInventoryOpen);
			Assert.True(TestGame.Drawn("MouseItem"));
			Assert.True(TestGame.Drawn("CancelButton"));
			// Cancel at 160,60 drops the held item and returns to free taps.
			pPlayer.Tap(160, 60);
			pPlayer.Wait(2);
			Assert.Equal(StageStateEnum.WaitingForMouseInput, State());
			Assert.False(TestGame.Drawn("MouseItem"));

			// Back on the map, to the trailer, and the wrench given to Buddy ends the act.
			pPlayer.Tap(60, 660);
			pPlayer.Wait(60);
			// Swiping right from place 1 walks back to the trailer, and the steps that follow
			// repeat Ready's trailer sequence by hand.
			pPlayer.Swipe(300, 300, 600, 300);
			pPlayer.Wait(120);
			pPlayer.Tap(640, 273);
			pPlayer.Wait(80);
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			pPlayer.Tap(880, 205);
			pPlayer.Wait(60);
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			// Inventory, slot and Buddy are tapped with no waits between them.
			pPlayer.Tap(60, 60);
			pPlayer.Tap(300, 280);
			pPlayer.Tap(500, 340);
			pPlayer.Wait(3);
			Assert.Equal("BUDDY: My wrench! That is the end of a long day.", TestGame.Text("DialogLabel"));
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(60);
			// Giving the wrench removes 103 from the inventory and ends act 1, so the map shows
			// the act 2 title.
			Assert.Equal(new[] { 303, 304 }, pCLevel.ItemList.Select(i => i.Actor.OID));
			Assert.IsType<CMapState>(CGameManager.GetStateManager().GetStateManager());
			Assert.Equal("ACT 2", TestGame.Text("UserMessageText"));
		}

		[Fact]
		public void BackRunsTheExitCommandsAndLeaves()
		{
			Player pPlayer = Ready();
			// Splitting gives one more piece than there are matches, so comparing the two lengths
			// counts exactly one new door sound.
			int iDoors = TestGame.Log.ToString().Split("'Door.Opens.And.Shuts'").Length;
			// 60,660 is the back button.
			pPlayer.Tap(60, 660);
			pPlayer.Wait(5);
			Assert.Equal(iDoors + 1, TestGame.Log.ToString().Split("'Door.Opens.And.Shuts'").Length);
			Assert.IsType<CMapState>(CGameManager.GetStateManager().GetStateManager());
			Assert.False(CServiceLocator.GetLevel().InTrailer);
			Assert.Equal(-40, tk2dCamera.Instance.transform.position.x);

			// The roof does not exit to the map: its exit command climbs down into the trailer,
			// whose entry conversation starts again.
			pPlayer.Key(KeyCode.UpArrow, 100);
			// After the climb the avatar stands higher on screen, so the tap to enter is at y 523
			// rather than 273.
			pPlayer.Tap(640, 523);
			pPlayer.Wait(80);
			Assert.Equal("KING: Windy up here. Better climb back down.", TestGame.Text("DialogLabel"));
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(40);
			pPlayer.Tap(60, 660);
			pPlayer.Wait(20);
			// The roof's exit keeps the location state and re-enters the trailer rather than
			// returning to the map.
			Assert.IsType<CLocationState>(CGameManager.GetStateManager().GetStateManager());
			Assert.Equal("BUDDY: Morning, King! Somebody walked off with my wrench.", TestGame.Text("DialogLabel"));
			Assert.Contains("Background  KingsTrailerWithClosedDoor", pPlayer.Show());
		}

		[Fact]
		public void StoryViewsOnTheLocationScreen()
		{
			Player pPlayer = Ready();
			// The tap spawns sparks at the tapped point with z 4, as the log line records.
			pPlayer.Tap(900, 220);
			pPlayer.Wait(3);
			Assert.Contains("Particles: Sparks emits at (900.0, 220.0, 4.0)", TestGame.Log.ToString());
			pPlayer.Tap(NextX, NextY);
			// The story fades out, plays flames, waits for an answer, then fades back in before
			// the sheep appears.
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Find<tk2dSprite>("LocationFade").color.a == 1f));
			Assert.Contains("Particles: Flames emits", TestGame.Log.ToString());
			Assert.True(TestGame.Until(pPlayer, () => State() == StageStateEnum.WaitingForAnswerInput));
			pPlayer.Tap(NextX, NextY);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Find<tk2dSprite>("LocationFade").color.a == 0f));
			pPlayer.Wait(10);
			Assert.True(TestGame.Drawn("Sheep"));
			Assert.Equal(new Vector3(300 - 640, 360 - 600, -1), GameObject.Find("Sheep").transform.localPosition);
			Assert.Equal("The sheep got loose, again.", CServiceLocator.GetLevel().GetMapMessage().ToString());

			LocationScreenAI pAI = TestGame.Find<LocationScreenAI>("LocationScreen");
			for (int iStyle = 1; iStyle <= 3; iStyle++)
			{
				// One message for each style, 1 to 3, placed at x 100, 200 and 300, all red.
				CMessage pCMessage = new CMessage { Style = iStyle, Position = new Vector2(100 * iStyle, 100) };
				pCMessage.sbText.Append("Style " + iStyle);
				pAI.SpawnMessage(pCMessage, Color.red);
			}
			pPlayer.Wait(1);
			string sScreen = pPlayer.Show();
			Assert.Contains("MessageStyle1  \"Style 1\"", sScreen);
			Assert.Contains("MessageStyle3  \"Style 3\"", sScreen);
			// The colour is checked in the text after the style 3 entry, so it belongs to that
			// message or a later line.
			Assert.Contains("red", sScreen.Split("MessageStyle3")[1]);
			// ClearMessages removes every spawned message within one frame.
			pAI.ClearMessages();
			pPlayer.Wait(1);
			Assert.DoesNotContain("MessageStyle", pPlayer.Show());
		}

		[Fact]
		public void LoadCreditsShowsTheCredits()
		{
			// The topic at x 880 leads to the line that rolls the credits; both music sources are
			// silent before the next tap.
			Player pPlayer = AskClerk(880);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == "CLERK: That is all for today. Roll the credits!"));
			Assert.False(CGameManager.GetAudioManager().m_pAudioSource1.isPlaying || CGameManager.GetAudioManager().m_pAudioSource2.isPlaying);
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(10);
			// Finishing that line loads the credits screen and not the main menu.
			Assert.NotNull(GameObject.Find("CreditsScreen"));
			Assert.Null(GameObject.Find("MainMenuScreen"));
		}
	}
}
