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
	/// <summary>
	/// Build is the hook Player.StartGame puts in Engine.SceneBuilder, so the engine calls it with
	/// a scene name at start and on each load. After Build returns, the engine wakes the new active
	/// root objects, so every field set here is in place before any Awake runs.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// The three cases are the same names as Engine.BuildScenes. Since Engine.LoadLevel already
		/// refuses any other name, the default case is reached only when those two lists disagree.
		/// </summary>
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
				// The parent is set before the local position, so x, y and z count from pParent;
				// with a null parent, the object is a root and its local position is its world
				// position.
				pGameObject.transform.parent = pParent;
			}
			pGameObject.transform.localPosition = new Vector3(x, y, z);
			return pGameObject;
		}

		private static tk2dSpriteCollectionData Collection(string sSheet)
		{
			// A sheet name such as "Gui" loads "Collections/Gui Collection"; a missing sheet gives
			// null, which is then handed to the sprite as is.
			return (tk2dSpriteCollectionData)Resources.Load("Collections/" + sSheet + " Collection", typeof(tk2dSpriteCollectionData));
		}

		private static tk2dSprite Sprite(string sName, Transform pParent, float x, float y, float z, string sSheet, string sSprite, bool bCollider = false, string sTag = null)
		{
			GameObject pGameObject = Node(sName, pParent, x, y, z);
			tk2dSprite pSprite = pGameObject.AddComponent<tk2dSprite>();
			pSprite.Collection = Collection(sSheet);
			pSprite.spriteId = pSprite.GetSpriteIdByName(sSprite);
			// The BoxCollider is what a mouse raycast hits, so only objects built with bCollider
			// can take taps.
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
			// Adds T beside pComponent on the same object and returns the new component, so a
			// behaviour can be chained onto a Sprite or Text call and its fields set in one line.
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
			// Clips("Music") takes every clip in files under Resources/Music, in the stub's
			// ordinal order of paths.
			return Resources.LoadAll(sFolder, typeof(AudioClip)).Cast<AudioClip>().ToArray();
		}

		/// <summary>The tk2d camera, tagged MainCamera: its position is the screen's bottom-left.</summary>
		private static GameObject Camera()
		{
			// Its world z of -10 is lower than that of every object these scenes build, the
			// nearest of which sit around -9.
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

			// These fields stand in for inspector values: two looping music sources, two one-shot
			// sound sources and a voice source, with clips from Resources/Music and
			// Resources/Sounds.
			CAudioManager pAudio = Node("AudioManager", pGameManager.transform, 0, 0).AddComponent<CAudioManager>();
			pAudio.m_pAudioSource1 = Source("MusicSource1", pAudio.transform, true);
			pAudio.m_pAudioSource2 = Source("MusicSource2", pAudio.transform, true);
			pAudio.m_pSoundInstanceAudioSource1 = Source("SoundSource1", pAudio.transform, false);
			pAudio.m_pSoundInstanceAudioSource2 = Source("SoundSource2", pAudio.transform, false);
			pAudio.m_pVoiceOverAudioSource = Source("VoiceSource", pAudio.transform, false);
			pAudio.m_pMusicAudioClipArray = Clips("Music");
			pAudio.m_pSoundAudioClipArray = Clips("Sounds");

			GameObject pStates = Node("StateManager", pGameManager.transform, 0, 0);
			// Disabled from the start, the state manager gets Awake from the engine but neither
			// OnEnable nor Start until some code enables it.
			pStates.AddComponent<CStateManager>().enabled = false;
			foreach (Type pState in new[] { typeof(CLogoState), typeof(CMainMenuState), typeof(CLevelState), typeof(CMapState), typeof(CLocationState),
				typeof(CPauseMenuState), typeof(CPurchaseState), typeof(CShootingRangeState), typeof(CTicTacToeState), typeof(CInventoryState) })
			{
				// Each state type gets its own child named after the type, e.g. a child
				// "CLogoState" holding a CLogoState.
				Node(pState.Name, pStates.transform, 0, 0).AddComponent(pState);
			}
			Node("RegistryManager", pGameManager.transform, 0, 0).AddComponent<CRegistryManager>();
			Node("InputManager", pGameManager.transform, 0, 0).AddComponent<CInputManager>();

			// LogoScene builds no camera, so Engine.Screen measures from (0, 0), and (640, 360) is
			// the middle of its 1280x720 view.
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
				// Buttons stack downward 60 apart from 200 above the menu's centre: PLAY (i = 0)
				// at local y 200, EXIT (i = 8) at 200 - 480 = -280, i.e. world y 80. Each one has
				// a collider so it can be tapped.
				Text(sButtons[i][0], pMenu.transform, 0, 200 - 60 * i, 0, sButtons[i][1], true);
			}

			// At z -1 it lies in front of the menu at z 0, so the screen printout lists it first
			// when both are drawn.
			GameObject pLoading = Node("LoadingScreen", null, 640, 360, -1);
			pLoading.AddComponent<LoadingScreenAI>();
			Text("LoadingText", pLoading.transform, 0, 0, 0, "LOADING...");

			GameObject pCredits = Node("CreditsScreen", null, 640, 360);
			pCredits.AddComponent<CreditsScreenAI>();
			GameObject pScroll = Node("Screen Position", pCredits.transform, 0, 0);
			string[] sCredits = { "CREDITS", "Story: Placeholder Writer", "Art: Placeholder Artist", "Code: Placeholder Coder", "Thanks for playing" };
			for (int i = 0; i < sCredits.Length; i++)
			{
				// Lines start 400 below the centre and are spaced 120 apart: CreditsLine1 is at
				// world y -40 and CreditsLine5 at 360 - 880 = -520, so their origins lie under the
				// camera's bottom edge at y 0.
				Text("CreditsLine" + (i + 1), pScroll.transform, 0, -400 - 120 * i, 0, sCredits[i]);
			}
		}

		private static void MapScene()
		{
			GameObject pCamera = Camera();
			MapScreen();
			// Before LocationScreen, so that GameObject.Find("BackButton") gets the purchase
			// screen's own while both are open.
			PurchaseScreen();
			LocationScreen();
			SuspectScreen();
			TicTacToeScreen();
			ShootingRangeScreen();

			// As children of the camera, the interface and pause menu move with it; local z 9 and
			// 2 put them at world z -1 and -8. Because the camera's position is the screen's
			// bottom-left, PauseButton at local (1230, 670) sits in the top-right corner of the
			// 1280x720 view.
			GameObject pInterface = Node("MapInterfaceScreen", pCamera.transform, 0, 0, 9);
			pInterface.AddComponent<MapInterfaceScreenAI>();
			With<PauseButtonAI>(Sprite("PauseButton", pInterface.transform, 1230, 670, 0, "Gui", "PauseButton", true));

			GameObject pPause = Node("PauseMenuScreen", pCamera.transform, 640, 360, 2);
			pPause.AddComponent<PauseMenuScreenAI>();
			Sprite("PausePanel", pPause.transform, 0, 0, 1, "Gui", "DialogBox");
			With<ResumeGameButtonAI>(Text("ResumeGameButton", pPause.transform, 0, 40, 0, "RESUME", true));
			With<QuitGameButtonAI>(Text("QuitGameButton", pPause.transform, 0, -40, 0, "QUIT", true));
		}

		private static T Prefab<T>(T pComponent) where T : Component
		{
			// Marks the object and its current children as a prefab, so Engine.AllObjects leaves
			// them out: no Awake, updates or drawing until Instantiate copies them.
			Engine.MakePrefab(pComponent.gameObject);
			return pComponent;
		}

		/// <summary>
		/// A hidden object stays active and keeps its components; only Engine.Screen and other
		/// drawing skip it.
		/// </summary>
		private static void Hide(Component pComponent) { pComponent.renderer.enabled = false; }

		/// <summary>The place's screen, centred on world (640, 360), with its inspector prefabs.</summary>
		private static void LocationScreen()
		{
			GameObject pScreen = Node("LocationScreen", null, 640, 360);
			LocationScreenAI pAI = pScreen.AddComponent<LocationScreenAI>();
			Transform t = pScreen.transform;

			// Local z sets the order from back to front: background 5, sheep -1, dialog -2,
			// buttons -3, panel -4, highlights -4.4 and -4.5, items -4.6, carried item -6.5,
			// pointer -7, fade -8.
			Node("Background", t, 0, 0, 5).AddComponent<tk2dSpriteFromTexture>();
			With<LocationFadeAI>(Sprite("LocationFade", t, 0, 0, -8, "Gui", "LocationFade"));
			Sprite("MousePointer", t, 0, 0, -7, "Gui", "MousePointer");
			Hide(Sprite("MouseItem", t, 0, 0, -6.5f, "Items", "Wrench"));
			With<BackButtonAI>(Sprite("BackButton", t, -580, 300, -3, "Gui", "BackButton", true, "BackButton"));
			With<SheepAI>(Sprite("Sheep", t, 0, 0, -1, "Exterior", "Avatar-BigSheepRight01"));
			Text("MouseCoordinates", t, -500, -340, -3, "");
			Text("LocationMessage", t, 0, 250, -3, "");
			tk2dSprite pDialog = Sprite("DialogBox", t, 0, -200, -2, "Gui", "DialogBox");
			// The label's position is taken from the dialog box, not from the screen, so it lands
			// at (-480, -80) from the screen's centre and is anchored at its upper-left corner.
			Text("DialogLabel", pDialog.transform, -480, 120, -0.5f, "").anchor = tk2dBaseSprite.Anchor.UpperLeft;
			Sprite("InventoryButton", t, -580, -300, -3, "Gui", "InventoryButton", true, "InventoryButton");
			Sprite("CancelButton", t, -480, -300, -3, "Gui", "CancelButton", true, "CancelButton");
			Sprite("CloseButton", t, 460, -80, -3, "Gui", "CloseButton", true, "CloseButton");
			Hide(Sprite("InventoryPanel", t, 0, 150, -4, "Gui", "InventoryPanel"));
			Hide(Sprite("ItemUseHighlight", t, -350, 150, -4.5f, "Gui", "ItemHighlight"));
			for (int i = 1; i <= 8; i++)
			{
				// The eight slots are 100 apart along the panel's row: i = 1 is at x -350,
				// matching ItemUseHighlight, and i = 8 is at x 350. Each combine highlight at z
				// -4.4 lies behind its item at -4.6.
				Hide(Sprite("ItemCombineHighlight" + i, t, -450 + 100 * i, 150, -4.4f, "Gui", "ItemHighlight"));
				Hide(Sprite("Item" + i, t, -450 + 100 * i, 150, -4.6f, "Items", "Wrench"));
			}

			// One collection per sheet, kept in this order.
			pAI.m_ptk2dSpriteCollectionData = new[] { "Rednecks", "Furniture", "Items", "Girls", "Exterior" }.Select(Collection).ToArray();
			// Actor is a root, not a child of the screen. ActorAI is added after the object is
			// marked as a prefab, but it still belongs to that object, so it sleeps until
			// Instantiate copies and wakes it.
			tk2dSprite pActor = Prefab(Sprite("Actor", null, 0, 0, 0, "Rednecks", "Buddy"));
			pActor.gameObject.AddComponent<ActorAI>();
			pAI.m_pActorPrefab = pActor;
			pAI.m_pLargeExplosionPrefeb = Prefab(Node("LargeExplosion", null, 0, 0).transform).gameObject;
			// Flames is added after its root is marked and is not marked itself, yet it still
			// stays out of the scene, since Engine.AllObjects walks only from unmarked roots.
			Node("Flames", pAI.m_pLargeExplosionPrefeb.transform, 0, 0).AddComponent<ParticleEmitter>();
			pAI.m_pHandExplosionPrefeb = Prefab(Node("HandExplosion", null, 0, 0).transform).gameObject;
			Node("Sparks", pAI.m_pHandExplosionPrefeb.transform, 0, 0).AddComponent<ParticleEmitter>();

			GameObject pMessage = Node("Message", null, 0, 0);
			pMessage.tag = "Message";
			for (int i = 1; i <= 3; i++)
			{
				// The three styles are told apart by their tags Style1 to Style3 and start hidden.
				Hide(Text("MessageStyle" + i, pMessage.transform, 0, 0, 0, "", false, "Style" + i));
			}
			pAI.m_pMessagePrefab = Prefab(pMessage.transform).gameObject;

			tk2dSprite pSlot = Sprite("InventorySlot", null, 0, 0, -4, "Gui", "InventorySlot", true, "InventorySlot");
			With<InventoryItemAI>(Sprite("InventoryItem", pSlot.transform, 0, 0, -0.1f, "Items", "Wrench", false, "InventoryItem"));
			// The slot and its item child are both built before the slot is marked, so the whole
			// tree is marked. The item sits 0.1 in front of the slot.
			pAI.m_pInventorySlotPrefrab = Prefab(pSlot).gameObject;

			GameObject pButton = Node("TextButton", null, 0, 0);
			pButton.tag = "TextButton";
			pButton.AddComponent<TextButtonAI>();
			Sprite("ButtonImage", pButton.transform, 0, 0, 0, "Gui", "Button", true, "ButtonImage");
			Text("ButtonText", pButton.transform, 0, 0, -0.1f, "", false, "ButtonText");
			// The prefab passes its root's transform because Prefab takes a Component, and then
			// gets the GameObject back.
			pAI.m_pTextButton = Prefab(pButton.transform).gameObject;
		}

		private static void SuspectScreen()
		{
			GameObject pScreen = Node("Suspect Screen", null, 640, 360, -8);
			pScreen.AddComponent<SuspectScreenAI>();
			Sprite("SuspectPanel", pScreen.transform, 0, 0, 0.5f, "Gui", "LocationFade").color = new Color(0.2f, 0.2f, 0.2f, 1);
			for (int i = 0; i < 10; i++)
			{
				// Ten suspects in two rows of five, 220 apart: i = 0 to 4 at y 120 with x from
				// -440 to 440, and i = 5 to 9 at y -120. Each Head-Cross lies 0.1 in front of its
				// suspect.
				float x = -440 + 220 * (i % 5), y = i < 5 ? 120 : -120;
				Sprite("Suspect" + (i + 1), pScreen.transform, x, y, 0, "Gui", "Suspect");
				Sprite("Head-Cross." + (i + 1), pScreen.transform, x, y, -0.1f, "Gui", "Head-Cross");
			}
		}

		private static void PurchaseScreen()
		{
			GameObject pScreen = Node("PurchaseScreen", null, 640, 360, -9);
			pScreen.AddComponent<PurchaseScreenAI>();
			Sprite("PurchasePanel", pScreen.transform, 0, 0, 0.5f, "Gui", "LocationFade").color = new Color(0.2f, 0.2f, 0.2f, 1);
			Text("PurchaseText", pScreen.transform, 0, 150, 0, "GET THE FULL GAME");
			Sprite("PurchaseButton", pScreen.transform, 0, 0, 0, "Gui", "PurchaseButton", true);
			// Unlike LocationScreen's BackButton, this one has a collider but no tag.
			Sprite("BackButton", pScreen.transform, -580, -300, 0, "Gui", "BackButton", true);
		}

		private static void TicTacToeScreen()
		{
			GameObject pScreen = Node("TicTacToeScreen", null, 640, 360, -9);
			pScreen.AddComponent<TicTacToeScreenAI>();
			Sprite("Board", pScreen.transform, 0, 0, 0.5f, "Gui", "RangeBackground");
			Text("KingsScore", pScreen.transform, -450, 300, 0, "0");
			Text("TrucksScore", pScreen.transform, 450, 300, 0, "0");
			Hide(Text("GameOver", pScreen.transform, 0, 300, -0.2f, "GAME OVER"));
			for (int i = 0; i < 9; i++)
			{
				// Position01 to Position09 fill a 3x3 grid row by row from the top-left, 160
				// apart: i = 0 at (-160, 160), i = 4 at the centre, i = 8 at (160, -160).
				Sprite("Position0" + (i + 1), pScreen.transform, -160 + 160 * (i % 3), 160 - 160 * (i / 3), 0, "Gui", "Empty.Square", true);
			}
		}

		private static void ShootingRangeScreen()
		{
			GameObject pScreen = Node("ShootingRangeScreen", null, 640, 360, -9);
			ShootingRangeScreenAI pAI = pScreen.AddComponent<ShootingRangeScreenAI>();
			Sprite("RangeBackground", pScreen.transform, 0, 0, 0.5f, "Gui", "RangeBackground");
			Text("Score", pScreen.transform, -450, 320, 0, "0");
			Text("TimeRemaining", pScreen.transform, 450, 320, 0, "60");
			Hide(Text("GameOver", pScreen.transform, 0, 0, -0.2f, "GAME OVER"));

			GameObject pRobot = Node("Robot", null, 0, 0);
			// Robot is built without the Sprite helper, by setting the sprite on a new tk2dSprite.
			// Its BeerBottle child, 200 above it, carries a particle emitter.
			pRobot.AddComponent<tk2dSprite>().SetSprite(Collection("Exterior"), Collection("Exterior").GetSpriteIdByName("Robot", -1));
			pRobot.AddComponent<RobotAI>();
			tk2dSprite pBeer = Sprite("BeerBottle", pRobot.transform, 12, 200, -0.1f, "Items", "Beer.Bottle");
			pBeer.gameObject.AddComponent<ParticleEmitter>();
			pAI.m_pRobotPrefab = Prefab(pRobot.transform).gameObject;
			// BulletAI is added after marking; the behaviour is still part of the prefab object
			// and is copied with it.
			pAI.m_pBulletPrefab = Prefab(Sprite("Bullet", null, 0, 0, 0, "Gui", "Bullet"));
			pAI.m_pBulletPrefab.gameObject.AddComponent<BulletAI>();
			pAI.m_BeerPrefab = Prefab(Sprite("Beer", null, 0, 0, 0, "Items", "Beer.Bottle"));
		}

		/// <summary>The map, at world (640, 0) so that the avatar stays in the screen's middle as the
		/// camera follows it. Only PauseButton and Avatar take taps on the map.</summary>
		private static void MapScreen()
		{
			GameObject pMap = Node("MapScreen", null, 640, 0);
			pMap.AddComponent<MapScreenAI>();
			// At local (0, 360) and z 10, the map art is centred on world (640, 360) behind
			// everything else on the map.
			Sprite("MapArt", pMap.transform, 0, 360, 10, "Exterior", "Map");
			Sprite("Avatar", pMap.transform, 0, 0, -1, "Exterior", "Kings.Avatar-Walking.Right.01", true);
			Sprite("UnmountedSheep", pMap.transform, 0, 0, -0.5f, "Exterior", "Avatar-BigSheepRight01");

			GameObject pBall = Node("TrucksHamsterBall", pMap.transform, 0, 0, -2);
			pBall.AddComponent<TrucksHamsterBallAI>();
			Sprite("HamsterBall-Outer.Foreground", pBall.transform, 0, 0, -0.1f, "Exterior", "HamsterBall-Outer.Foreground");
			Sprite("TruckAvatar", pBall.transform, 0, 0, 0, "Exterior", "Avatar-TruckInBallRight-01");

			for (int i = 1; i <= 4; i++)
			{
				// The four locks are numbered 1 to 4 through m_iLocationID and are all built at
				// the map's origin.
				With<LockAI>(Sprite("Lock" + i, pMap.transform, 0, 0, -3, "Gui", "Lock")).m_iLocationID = i;
			}
			With<TrucksTruckAI>(Sprite("Truck", pMap.transform, 0, 0, -1.5f, "Exterior", "Truck"));
			for (int i = 1; i <= 2; i++)
			{
				With<BigHeadAI>(Sprite("BigHead" + i, pMap.transform, 0, 0, -4, "Gui", "Head")).m_iBigHeadID = i;
			}
			// At z -5 the fade covers everything on the map except the two message texts at z -6.
			With<MapFadeAI>(Sprite("MapFade", pMap.transform, 0, 360, -5, "Gui", "MapFade"));
			Text("UserMessageText", pMap.transform, 0, 460, -6, "");
			Text("UserMessageSubText", pMap.transform, 0, 400, -6, "");
		}
	}
}
