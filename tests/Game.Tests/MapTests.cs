/*
 * Tests of the map scene and the PlayAct helper that every other test class builds on. PlayAct
 * starts the game, taps the button for an act and waits long enough for the act's opening message
 * to clear. The tests then cover walking by swipe, arrow or ladder, locked places, entering a
 * place, pausing and quitting, and how map sprites follow flags set straight on the model. They
 * also check a text behaviour that switches to the map state. Checks read the player model through
 * the level from the service locator, the drawn objects, the log and the camera.
 */
using Host;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using Xunit;

namespace Game.Tests
{
	public class MapTests
	{
		/// <summary>Starts the game and taps the act's button: PLAY, ACT 2, ACT 3 or ACT 4.</summary>
		public static Player PlayAct(int iAct, int iFrames = 250)
		{
			Player pPlayer = TestGame.Start();
			// Act buttons are stacked 60 apart: act 1 at y 560, act 2 at 500, act 4 at 380.
			pPlayer.Tap(640, 560 - 60 * (iAct - 1));
			// The default 250 frames equals the 60 plus 190 frames the act 1 test needs before the
			// opening message and fade are gone.
			pPlayer.Wait(iFrames);
			return pPlayer;
		}

		private static CPlayer Avatar { get { return CServiceLocator.GetLevel().GetPlayer(); } }

		[Fact]
		public void Act1ReachesTheMapAndShowsItsOpeningMessage()
		{
			Player pPlayer = PlayAct(1, 60);
			Assert.Contains("Scene: MapScene loaded", TestGame.Log.ToString());
			Assert.Contains("Sound: plays 'TPK.2-Map.Music'", TestGame.Log.ToString());
			Assert.IsType<CMapState>(CGameManager.GetStateManager().GetStateManager());
			Assert.Equal("ACT 1", TestGame.Text("UserMessageText"));
			Assert.Equal("The Missing Wrench", TestGame.Text("UserMessageSubText"));
			Assert.True(TestGame.Drawn("UserMessageText") && TestGame.Drawn("MapFade"));
			// Movement stays locked while the opening message is shown.
			Assert.True(Avatar.IsMovementLocked);
			pPlayer.Wait(190);
			Assert.False(TestGame.Drawn("UserMessageText") || TestGame.Drawn("MapFade"));
			Assert.False(Avatar.IsMovementLocked);
		}

		[Fact]
		public void Act2StartsPastItsTag()
		{
			PlayAct(2);
			CLevel pCLevel = CServiceLocator.GetLevel();
			Assert.Equal("ACT 2", TestGame.Text("UserMessageText"));
			// Act 2 begins with place 2 unlocked and an end-of-day wait still pending in the
			// script.
			Assert.Equal(0, pCLevel.SelectedMap.FindLocationByOID(2).Locked);
			Assert.Contains(pCLevel.ScriptCommandList, c => c.Action == ActionType.WaitForEndOfDay && !c.IsComplete());
		}

		[Fact]
		public void SwipeWalksToTheLinkedPlace()
		{
			Player pPlayer = PlayAct(1);
			// Right after the swipe the avatar has left its place and faces left. The sprite flips
			// two frames later, and after 120 frames the avatar is at place 1 with the camera
			// following its x.
			pPlayer.Swipe(600, 300, 300, 300);
			Assert.Null(Avatar.Location);
			Assert.Equal(DirectionType.Left, Avatar.GetDirection());
			pPlayer.Wait(2);
			Assert.True(TestGame.Find<tk2dSprite>("Avatar").FlipX);
			pPlayer.Wait(120);
			Assert.Equal(1, Avatar.Location.OID);
			Assert.Contains("Sound: plays 'Footstep'", TestGame.Log.ToString());
			Assert.Equal(Avatar.Location.Position.x, tk2dCamera.Instance.transform.position.x);
		}

		[Fact]
		public void ArrowsWalkAndTheOppositeArrowTurnsBack()
		{
			Player pPlayer = PlayAct(1);
			// Twenty frames of RightArrow set place 2 as the goal; one frame of LeftArrow turns
			// back to place 3, where the walk began.
			pPlayer.Key(KeyCode.RightArrow, 20);
			Assert.Equal(2, Avatar.DestinationLocation.OID);
			pPlayer.Key(KeyCode.LeftArrow, 1);
			Assert.Equal(3, Avatar.DestinationLocation.OID);
			Assert.Equal(DirectionType.Left, Avatar.GetDirection());
			pPlayer.Wait(60);
			Assert.Equal(3, Avatar.Location.OID);
		}

		[Fact]
		public void LadderClimbsToThePlaceAbove()
		{
			Player pPlayer = PlayAct(1);
			pPlayer.Key(KeyCode.UpArrow, 10);
			Assert.Equal(DirectionType.Up, Avatar.GetDirection());
			// The text after "Avatar  " in Show is the avatar's sprite name, so this checks a
			// ladder climbing frame.
			Assert.StartsWith("Kings.Avatar-Ladder.Climbing.", pPlayer.Show().Split("Avatar  ")[1]);
			pPlayer.Wait(90);
			Assert.Equal(4, Avatar.Location.OID);
			Assert.Contains("Sound: plays 'Ladder.Step'", TestGame.Log.ToString());
		}

		[Fact]
		public void LockedPlacePlaysTheLockedLineAndShakesItsLock()
		{
			Player pPlayer = PlayAct(1);
			// Arriving at the locked place 2 changes its lock's angle, compared here with the
			// angle before the walk.
			float fAngle = TestGame.Find<Transform>("Lock2").eulerAngles.z;
			pPlayer.Key(KeyCode.RightArrow, 100);
			Assert.Equal(2, Avatar.Location.OID);
			Assert.NotEqual(fAngle, TestGame.Find<Transform>("Lock2").eulerAngles.z);
			Assert.True(TestGame.Drawn("Lock2"));
			pPlayer.Tap(640, 273);
			// Two taps in a row log the locked line once, giving a split length of 2. A tap 245
			// frames later logs it a second time, and the map state stays.
			pPlayer.Tap(640, 273);
			Assert.Equal(2, TestGame.Log.ToString().Split("'King.Says.Locked'").Length);
			pPlayer.Wait(245);
			pPlayer.Tap(640, 273);
			Assert.Equal(3, TestGame.Log.ToString().Split("'King.Says.Locked'").Length);
			Assert.IsType<CMapState>(CGameManager.GetStateManager().GetStateManager());
		}

		[Fact]
		public void TappingTheAvatarEntersThePlace()
		{
			Player pPlayer = PlayAct(1);
			pPlayer.Tap(640, 273);
			Assert.Contains("Sound: plays 'Door.Opens.And.Shuts' on SoundSource1", TestGame.Log.ToString());
			Assert.IsType<CLocationState>(CGameManager.GetStateManager().GetStateManager());
			Assert.True(CServiceLocator.GetLevel().InTrailer);
			Assert.Null(GameObject.Find("MapScreen"));
			Assert.NotNull(GameObject.Find("LocationScreen"));
		}

		[Fact]
		public void PauseResumeAndQuit()
		{
			Player pPlayer = PlayAct(1);
			// 1230,670 is the pause button. While paused, the swipe leaves the avatar at place 3,
			// and 640,400 resumes.
			pPlayer.Tap(1230, 670);
			Assert.NotNull(GameObject.Find("PauseMenuScreen"));
			Assert.True(CServiceLocator.GetLevel().InMenu);
			Assert.False(TestGame.Find<PauseButtonAI>("PauseButton").enabled);
			pPlayer.Swipe(600, 300, 300, 300);
			Assert.Equal(3, Avatar.Location.OID);

			pPlayer.Tap(640, 400);
			Assert.Null(GameObject.Find("PauseMenuScreen"));
			Assert.False(CServiceLocator.GetLevel().InMenu);
			Assert.IsType<CMapState>(CGameManager.GetStateManager().GetStateManager());

			pPlayer.Tap(1230, 670);
			// 640,320 in the pause menu quits to the main menu, where the map music is no longer
			// playing.
			pPlayer.Tap(640, 320);
			pPlayer.Wait(5);
			Assert.False(CGameManager.GetAudioManager().m_pAudioSource2.isPlaying && CGameManager.GetAudioManager().m_pAudioSource2.clip.name == "TPK.2-Map.Music");
			Assert.Contains("PlayGameButton", pPlayer.Show());
		}

		[Fact]
		public void BallTruckSheepAndBigHeadsFollowTheModel()
		{
			Player pPlayer = PlayAct(1);
			Assert.False(TestGame.Drawn("Truck") || TestGame.Drawn("TruckAvatar") || TestGame.Drawn("BigHead1") || TestGame.Drawn("UnmountedSheep"));
			CLevel pCLevel = CServiceLocator.GetLevel();
			// The flags are set on the model directly; three frames later the map draws what they
			// call for.
			pCLevel.GetPlayer().IsTruckVisible = true;
			pCLevel.GetPlayer().TruckPosition = new Vector2(100, 200);
			pCLevel.GetPlayer().HamsterBall.Visible = true;
			pCLevel.GetPlayer().EnableSheep = true;
			pCLevel.GetBigHeadList()[0].Visible = true;
			pPlayer.Wait(3);
			Assert.True(TestGame.Drawn("Truck") && TestGame.Drawn("TruckAvatar") && TestGame.Drawn("HamsterBall-Outer.Foreground"));
			// The truck's model y of 200 becomes a local y of 360 - 200, at depth -1.5.
			Assert.Equal(new Vector3(100, 360 - 200, -1.5f), GameObject.Find("Truck").transform.localPosition);
			Assert.True(TestGame.Drawn("BigHead1"));
			Assert.False(TestGame.Drawn("BigHead2"));
			Assert.Equal(640, GameObject.Find("BigHead1").transform.localPosition.x);
			Assert.True(TestGame.Drawn("UnmountedSheep"));
			pCLevel.GetPlayer().IsTruckVisible = false;
			pPlayer.Wait(2);
			Assert.False(TestGame.Drawn("Truck"));
		}

		[Fact]
		public void TextBehaviourHoverColoursAndClickSetsTheMapState()
		{
			Player pPlayer = PlayAct(1);
			// The test first enters a place, so that the later click can be seen to switch back to
			// the map state.
			pPlayer.Tap(640, 273);
			tk2dTextMesh pText = new GameObject("Probe").AddComponent<tk2dTextMesh>();
			pText.text = "GO";
			pText.gameObject.AddComponent<BoxCollider>();
			pText.transform.position = new Vector3(100, 100, 0);
			// The probe text has a collider at 100,100 so the behaviour can find it under the
			// pointer.
			pText.gameObject.AddComponent<TextBehaviourScript>();
			pPlayer.Wait(1);
			Input.Feed(new Vector2(100, 100), false, null, null, null);
			Engine.Frame();
			// Hovering turns the text green and moving away turns it white. A tap elsewhere
			// changes nothing, and a tap on the text sets the map state and builds the map screen.
			Assert.Equal(Color.green, pText.color);
			Input.Feed(new Vector2(300, 100), false, null, null, null);
			Engine.Frame();
			Assert.Equal(Color.white, pText.color);
			pPlayer.Tap(300, 100);
			Assert.IsType<CLocationState>(CGameManager.GetStateManager().GetStateManager());
			pPlayer.Tap(100, 100);
			Assert.IsType<CMapState>(CGameManager.GetStateManager().GetStateManager());
			Assert.NotNull(GameObject.Find("MapScreen"));
		}
	}
}
