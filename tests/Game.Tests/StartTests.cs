/*
 * Tests for the game as it starts and runs its menus, through a host whose TestGame starts the
 * game and records scene loads, sounds and opened addresses in TestGame.Log. Its Player taps and
 * swipes at screen points, advances frames with Wait and prints the screen with Show. Each test
 * starts the game over with TestGame.Start and then drives input and checks the log, scene objects
 * or components. SwipeProbe subclasses SwipeHandlerAI so the tests can see which handler methods
 * get called.
 */
using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using Xunit;

namespace Game.Tests
{
	/// <summary>Records the messages SwipeHandlerAI sends.</summary>
	public class SwipeProbe : SwipeHandlerAI
	{
		/// <summary>
		/// Public so the test can compare the exact order of calls.
		/// </summary>
		public List<string> m_pReceived = new List<string>();
		/// <summary>
		/// These handlers are private and are never called by the test. SwipeHandlerAI reaches them
		/// by name.
		/// </summary>
		private void OnTouchUp() { m_pReceived.Add("OnTouchUp"); }
		private void OnSwipeLeft() { m_pReceived.Add("OnSwipeLeft"); }
		private void OnSwipeRight() { m_pReceived.Add("OnSwipeRight"); }
		private void OnSwipeUp() { m_pReceived.Add("OnSwipeUp"); }
		private void OnSwipeDown() { m_pReceived.Add("OnSwipeDown"); }
	}

	public class StartTests
	{
		[Fact]
		public void StartReachesTheMainMenuWithItsMusic()
		{
			Player pPlayer = TestGame.Start();
			string sLog = TestGame.Log.ToString();
			// Splitting on the message and subtracting one counts its occurrences: the logo scene
			// loads exactly twice.
			Assert.Equal(2, sLog.Split("Scene: LogoScene loaded").Length - 1);
			Assert.Contains("Scene: MainMenuScene loaded", sLog);
			Assert.Contains("Sound: plays 'TPK.2-Menu.Music' on MusicSource1", sLog);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(CGameManager)));
			string sScreen = pPlayer.Show();
			Assert.Contains("PlayGameButton  \"PLAY\"", sScreen);
			// The main menu is up with its play button, and no loading text remains.
			Assert.DoesNotContain("LOADING", sScreen);
		}

		[Fact]
		public void MusicToggleTurnsMusicOffAndOn()
		{
			Player pPlayer = TestGame.Start();
			CAudioManager pAudio = CGameManager.GetAudioManager();
			pPlayer.Tap(640, 320);
			// A tap at (640, 320) hits the music toggle. The label, the audio manager's flag and
			// the mute on the first music source all change together, and a second tap restores
			// them.
			Assert.Equal("MUSIC: OFF", TestGame.Text("MusicToggleButton"));
			Assert.False(pAudio.IsMusicEnabled());
			Assert.True(pAudio.m_pAudioSource1.mute);
			pPlayer.Tap(640, 320);
			Assert.Equal("MUSIC: ON", TestGame.Text("MusicToggleButton"));
			Assert.True(pAudio.IsMusicEnabled());
			Assert.False(pAudio.m_pAudioSource1.mute);
		}

		[Fact]
		public void CreditsScrollWrapAndReturnOnATap()
		{
			Player pPlayer = TestGame.Start();
			pPlayer.Tap(640, 260);
			// A tap at (640, 260) opens the credits and removes the main menu.
			Assert.Null(GameObject.Find("MainMenuScreen"));
			Transform pScroll = GameObject.Find("Screen Position").transform;
			pPlayer.Wait(60);
			// After 60 frames the scroll has moved to about y = 100.
			Assert.InRange(pScroll.localPosition.y, 96f, 104f);
			pPlayer.Wait(1600);
			// After 1600 more frames y is below 2630, which shows the scroll has wrapped.
			Assert.True(pScroll.localPosition.y < 2630);
			// A tap anywhere leaves the credits and brings back the menu.
			pPlayer.Tap(100, 100);
			Assert.Null(GameObject.Find("CreditsScreen"));
			Assert.Contains("PlayGameButton", pPlayer.Show());
		}

		[Fact]
		public void ExitEndsTheProgram()
		{
			Player pPlayer = TestGame.Start();
			pPlayer.Tap(640, 80);
			// A tap at (640, 80) hits exit, which stops the host.
			Assert.True(pPlayer.Stopped);
		}

		[Fact]
		public void StoreButtonOpensItsAddressAndNothingElse()
		{
			Player pPlayer = TestGame.Start();
			string sBefore = pPlayer.Show();
			// The log is cleared so that only what the store tap writes is compared.
			TestGame.Log.GetStringBuilder().Clear();
			pPlayer.Tap(640, 200);
			Assert.Equal("OpenURL: market://details?id=com.examplestudio.TrailerParkKingEp2" + Environment.NewLine, TestGame.Log.ToString());
			// The screen is unchanged: the tap only opens the store address.
			Assert.Equal(sBefore, pPlayer.Show());
		}

		[Fact]
		public void PlayShowsLoadingAndStartsTheLevel()
		{
			Player pPlayer = TestGame.Start();
			pPlayer.Tap(640, 560);
			// A tap on play turns its label green, plays the sheep sound once and shows the
			// loading screen. The map scene loads within three frames.
			Assert.Equal(Color.green, TestGame.Find<tk2dTextMesh>("PlayGameButton").color);
			Assert.Contains("Sound: plays 'Sheep.Baa' once", TestGame.Log.ToString());
			Assert.NotNull(GameObject.Find("LoadingScreen"));
			pPlayer.Wait(3);
			Assert.Contains("Scene: MapScene loaded", TestGame.Log.ToString());
		}

		[Fact]
		public void SwipeHandlerTellsATapFromEachSwipe()
		{
			Player pPlayer = TestGame.Start();
			SwipeProbe pProbe = new GameObject("Probe").AddComponent<SwipeProbe>();
			pPlayer.Tap(300, 300);
			pPlayer.Swipe(300, 300, 310, 320);
			pPlayer.Swipe(300, 300, 500, 320);
			pPlayer.Swipe(300, 300, 100, 280);
			pPlayer.Swipe(300, 300, 320, 500);
			pPlayer.Swipe(300, 300, 280, 100);
			// A plain tap and a short move of (10, 20) both count as touch-up. The longer moves
			// map to right, left, up and down, so up here means a growing y.
			Assert.Equal(new[] { "OnTouchUp", "OnTouchUp", "OnSwipeRight", "OnSwipeLeft", "OnSwipeUp", "OnSwipeDown" }, pProbe.m_pReceived);
		}

		[Fact]
		public void RotationScriptFadesInHoldsAndFadesOut()
		{
			Player pPlayer = TestGame.Start();
			GameObject pLogo = new GameObject("Logo2");
			pLogo.AddComponent<tk2dSprite>();
			pLogo.AddComponent<CRotationScript>().m_bRotation = true;
			tk2dSprite pSprite = pLogo.GetComponent<tk2dSprite>();
			pPlayer.Wait(125);
			// After 125 frames the sprite has grown to half scale and turned to -180 degrees.
			Assert.Equal(0.5f, pSprite.scale.x, 2);
			Assert.Equal(-180f, pLogo.transform.eulerAngles.z, 0);
			pPlayer.Wait(125 + 100);
			// After 225 more frames it holds full scale. Ten more frames start the shrink, and 150
			// more deactivate it.
			Assert.Equal(1f, pSprite.scale.x);
			pPlayer.Wait(10);
			Assert.True(pSprite.scale.x < 1f);
			pPlayer.Wait(150);
			Assert.False(pLogo.activeSelf);
			// The registry still finds the logo by name after it is deactivated.
			Assert.Same(pLogo, CGameManager.GetRegistryManager().Find("Logo2"));
		}

		[Fact]
		public void CoinAnimatorFollowsVisibility()
		{
			TestGame.Start(1);
			GameObject pCoin = new GameObject("Coin");
			pCoin.SetActive(false);
			pCoin.AddComponent<tk2dSprite>();
			tk2dSpriteAnimator pAnimator = pCoin.AddComponent<tk2dSpriteAnimator>();
			pCoin.AddComponent<tk2dTileMapDemoCoin>().animator = pAnimator;
			pCoin.SetActive(true);
			// The animator stays off after activation until the renderer is switched on, and it
			// follows the renderer from then on.
			Assert.False(pAnimator.enabled);
			pCoin.GetComponent<Renderer>().enabled = false;
			pCoin.GetComponent<Renderer>().enabled = true;
			Assert.True(pAnimator.enabled);
			pCoin.GetComponent<Renderer>().enabled = false;
			Assert.False(pAnimator.enabled);

			GameObject pBare = new GameObject("BareCoin");
			pBare.SetActive(false);
			tk2dTileMapDemoCoin pBareCoin = pBare.AddComponent<tk2dTileMapDemoCoin>();
			pBare.SetActive(true);
			// A coin with no animator disables itself when it is activated.
			Assert.False(pBareCoin.enabled);
		}

		[Fact]
		public void ExitStateWithNothingCoveredThrows()
		{
			TestGame.Start();
			// With no state below the current one, ExitState throws a plain Exception.
			Assert.Throws<Exception>(() => CGameManager.GetStateManager().ExitState());
		}
	}
}
