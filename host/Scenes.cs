// The host's scenes: what the Unity editor's scene files would hold. Each scene makes the objects
// that the game's code looks up, with the components and inspector values it reads, and nothing
// else. Art is the blank placeholder art of src/Resources/Collections. Part of the example that
// does the engine's part.
using System;
using System.Linq;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;

namespace Host
{
	public static class Scenes
	{
		public static void Build(string sName)
		{
			switch (sName)
			{
				case "LogoScene": LogoScene(); break;
				case "MainMenuScene": MainMenuScene(); break;
				case "MapScene": MapScene(); break;
				default: throw new ArgumentException("No scene named " + sName);
			}
		}

		// ---- helpers ----

		private static GameObject Node(string sName, Transform pParent, float x, float y, float z = 0)
		{
			GameObject pGameObject = new GameObject(sName);
			if (pParent != null)
			{
				pGameObject.transform.parent = pParent;
			}
			pGameObject.transform.localPosition = new Vector3(x, y, z);
			return pGameObject;
		}

		private static tk2dSpriteCollectionData Collection(string sSheet)
		{
			return (tk2dSpriteCollectionData)Resources.Load("Collections/" + sSheet + " Collection", typeof(tk2dSpriteCollectionData));
		}

		private static tk2dSprite Sprite(string sName, Transform pParent, float x, float y, float z, string sSheet, string sSprite, bool bCollider = false, string sTag = null)
		{
			GameObject pGameObject = Node(sName, pParent, x, y, z);
			tk2dSprite pSprite = pGameObject.AddComponent<tk2dSprite>();
			pSprite.Collection = Collection(sSheet);
			pSprite.spriteId = pSprite.GetSpriteIdByName(sSprite);
			if (bCollider) pGameObject.AddComponent<BoxCollider>();
			if (sTag != null) pGameObject.tag = sTag;
			return pSprite;
		}

		private static tk2dTextMesh Text(string sName, Transform pParent, float x, float y, float z, string sText, bool bCollider = false, string sTag = null)
		{
			GameObject pGameObject = Node(sName, pParent, x, y, z);
			tk2dTextMesh pText = pGameObject.AddComponent<tk2dTextMesh>();
			pText.text = sText;
			if (bCollider) pGameObject.AddComponent<BoxCollider>();
			if (sTag != null) pGameObject.tag = sTag;
			return pText;
		}

		private static T With<T>(Component pComponent) where T : Component
		{
			return pComponent.gameObject.AddComponent<T>();
		}

		private static AudioSource Source(string sName, Transform pParent, bool bLoop)
		{
			AudioSource pSource = Node(sName, pParent, 0, 0).AddComponent<AudioSource>();
			pSource.loop = bLoop;
			return pSource;
		}

		private static AudioClip[] Clips(string sFolder)
		{
			return Resources.LoadAll(sFolder, typeof(AudioClip)).Cast<AudioClip>().ToArray();
		}

		/// <summary>The tk2d camera, tagged MainCamera: its position is the screen's bottom-left.</summary>
		private static GameObject Camera()
		{
			GameObject pCamera = Node("Camera", null, 0, 0, -10);
			pCamera.tag = "MainCamera";
			pCamera.AddComponent<tk2dCamera>();
			return pCamera;
		}

		// ---- scenes ----

		private static void LogoScene()
		{
			GameObject pGameManager = Node("GameManager", null, 0, 0);
			pGameManager.AddComponent<CGameManager>();

			CAudioManager pAudio = Node("AudioManager", pGameManager.transform, 0, 0).AddComponent<CAudioManager>();
			pAudio.m_pAudioSource1 = Source("MusicSource1", pAudio.transform, true);
			pAudio.m_pAudioSource2 = Source("MusicSource2", pAudio.transform, true);
			pAudio.m_pSoundInstanceAudioSource1 = Source("SoundSource1", pAudio.transform, false);
			pAudio.m_pSoundInstanceAudioSource2 = Source("SoundSource2", pAudio.transform, false);
			pAudio.m_pVoiceOverAudioSource = Source("VoiceSource", pAudio.transform, false);
			pAudio.m_pMusicAudioClipArray = Clips("Music");
			pAudio.m_pSoundAudioClipArray = Clips("Sounds");

			GameObject pStates = Node("StateManager", pGameManager.transform, 0, 0);
			pStates.AddComponent<CStateManager>().enabled = false;
			foreach (Type pState in new[] { typeof(CLogoState), typeof(CMainMenuState), typeof(CLevelState), typeof(CMapState), typeof(CLocationState),
				typeof(CPauseMenuState), typeof(CPurchaseState), typeof(CShootingRangeState), typeof(CTicTacToeState), typeof(CInventoryState) })
			{
				Node(pState.Name, pStates.transform, 0, 0).AddComponent(pState);
			}
			Node("RegistryManager", pGameManager.transform, 0, 0).AddComponent<CRegistryManager>();
			Node("InputManager", pGameManager.transform, 0, 0).AddComponent<CInputManager>();

			With<CRotationScript>(Sprite("Logo", null, 640, 360, 0, "Gui", "Logo")).m_bRotation = true;
		}

		private static void MainMenuScene()
		{
			Camera();

			GameObject pMenu = Node("MainMenuScreen", null, 640, 360);
			pMenu.AddComponent<MainMenuScreenAI>();
			Text("Title", pMenu.transform, 0, 280, 0, "THE PARK");
			string[][] sButtons = {
				new[] { "PlayGameButton", "PLAY" }, new[] { "Act2", "ACT 2" }, new[] { "Act3", "ACT 3" }, new[] { "Act4", "ACT 4" },
				new[] { "MusicToggleButton", "MUSIC: ON" }, new[] { "CreditsButton", "CREDITS" }, new[] { "PurchaseButton", "BUY FULL GAME" },
				new[] { "MoreGamesButton", "MORE GAMES" }, new[] { "ExitGameButton", "EXIT" } };
			for (int i = 0; i < sButtons.Length; i++)
			{
				Text(sButtons[i][0], pMenu.transform, 0, 200 - 60 * i, 0, sButtons[i][1], true);
			}

			GameObject pLoading = Node("LoadingScreen", null, 640, 360, -1);
			pLoading.AddComponent<LoadingScreenAI>();
			Text("LoadingText", pLoading.transform, 0, 0, 0, "LOADING...");

			GameObject pCredits = Node("CreditsScreen", null, 640, 360);
			pCredits.AddComponent<CreditsScreenAI>();
			GameObject pScroll = Node("Screen Position", pCredits.transform, 0, 0);
			string[] sCredits = { "CREDITS", "Story: Placeholder Writer", "Art: Placeholder Artist", "Code: Placeholder Coder", "Thanks for playing" };
			for (int i = 0; i < sCredits.Length; i++)
			{
				Text("CreditsLine" + (i + 1), pScroll.transform, 0, -400 - 120 * i, 0, sCredits[i]);
			}
		}

		private static void MapScene()
		{
			GameObject pCamera = Camera();
			MapScreen();

			GameObject pInterface = Node("MapInterfaceScreen", pCamera.transform, 0, 0, 9);
			pInterface.AddComponent<MapInterfaceScreenAI>();
			With<PauseButtonAI>(Sprite("PauseButton", pInterface.transform, 1230, 670, 0, "Gui", "PauseButton", true));

			GameObject pPause = Node("PauseMenuScreen", pCamera.transform, 640, 360, 2);
			pPause.AddComponent<PauseMenuScreenAI>();
			Sprite("PausePanel", pPause.transform, 0, 0, 1, "Gui", "DialogBox");
			With<ResumeGameButtonAI>(Text("ResumeGameButton", pPause.transform, 0, 40, 0, "RESUME", true));
			With<QuitGameButtonAI>(Text("QuitGameButton", pPause.transform, 0, -40, 0, "QUIT", true));
		}

		/// <summary>The map, at world (640, 0) so that the avatar stays in the screen's middle as the
		/// camera follows it. Only PauseButton and Avatar take taps on the map.</summary>
		private static void MapScreen()
		{
			GameObject pMap = Node("MapScreen", null, 640, 0);
			pMap.AddComponent<MapScreenAI>();
			Sprite("MapArt", pMap.transform, 0, 360, 10, "Exterior", "Map");
			Sprite("Avatar", pMap.transform, 0, 0, -1, "Exterior", "Kings.Avatar-Walking.Right.01", true);
			Sprite("UnmountedSheep", pMap.transform, 0, 0, -0.5f, "Exterior", "Avatar-BigSheepRight01");

			GameObject pBall = Node("TrucksHamsterBall", pMap.transform, 0, 0, -2);
			pBall.AddComponent<TrucksHamsterBallAI>();
			Sprite("HamsterBall-Outer.Foreground", pBall.transform, 0, 0, -0.1f, "Exterior", "HamsterBall-Outer.Foreground");
			Sprite("TruckAvatar", pBall.transform, 0, 0, 0, "Exterior", "Avatar-TruckInBallRight-01");

			for (int i = 1; i <= 4; i++)
			{
				With<LockAI>(Sprite("Lock" + i, pMap.transform, 0, 0, -3, "Gui", "Lock")).m_iLocationID = i;
			}
			With<TrucksTruckAI>(Sprite("Truck", pMap.transform, 0, 0, -1.5f, "Exterior", "Truck"));
			for (int i = 1; i <= 2; i++)
			{
				With<BigHeadAI>(Sprite("BigHead" + i, pMap.transform, 0, 0, -4, "Gui", "Head")).m_iBigHeadID = i;
			}
			With<MapFadeAI>(Sprite("MapFade", pMap.transform, 0, 360, -5, "Gui", "MapFade"));
			Text("UserMessageText", pMap.transform, 0, 460, -6, "");
			Text("UserMessageSubText", pMap.transform, 0, 400, -6, "");
		}
	}
}
