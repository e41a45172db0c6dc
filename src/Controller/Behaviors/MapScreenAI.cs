/*
 * Turns held arrow keys, swipes and taps into avatar movement on the map, and keeps the avatar, a
 * loose sheep, the camera and message texts in step with the level model. Awake registers and
 * hides the screen. Initialize must run before Update or FixedUpdate, because both read the level
 * and the script runner that Initialize sets. Held arrows (via HandleInput) and swipes both go
 * through SelectTargetLocation, which picks a neighbouring location to become the player's
 * destination. Both updates stop while a trailer, menu or mini-game is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class MapScreenAI : SwipeHandlerAI
	{
		/// <summary>
		/// Stays false for the four seconds the locked-location voice plays, so repeated taps on
		/// the avatar can't stack that sound.
		/// </summary>
		private bool m_bSoundPlayed = true;

		private GameObject			m_pMapScreen;
		
		private tk2dSprite			m_ptk2dSprite;
		private tk2dSprite			m_pUnmountedSheep;
		private tk2dCamera			m_ptk2dCamera;
		
		private CScriptActions		m_pCScriptActions;
		private CLevel				m_pCLevel;
		private CPlayer				m_pCPlayer;
		private tk2dTextMesh		m_pUserMessageText;
		private tk2dTextMesh		m_pUserMessageSubText;
		
		// Keep track of initial Scene loading
		private bool				m_bInitialized;
		/// <summary>
		/// Set on the first fixed step where the script runner has nothing to execute; from then on
		/// the opening script is never fed again.
		/// </summary>
		private bool				m_bOpeningSceneLoaded;

		/// <summary>
		/// Is something other than None only while a swipe handler runs, so SelectTargetLocation
		/// can treat the swipe like a held arrow.
		/// </summary>
		private DirectionType 		m_pSwipeDirection;



		private void Awake()
		{
			// A scene without an object named MapScreen stops here with an exception; otherwise
			// the screen is registered and starts inactive.
			m_pMapScreen = GameObject.Find("MapScreen");

			if (m_pMapScreen != null)
			{
				CGameManager.GetRegistryManager().Add(m_pMapScreen);

				m_pMapScreen.SetActive(false);
			}
			else
			{
				throw (new Exception("ERROR: Unable to Find GameObject MapScreen"));
			}
		}

		public void Initialize()
		{
			// The script runner is created only on the first call. Later calls keep it and its
			// state, but fetch every scene reference below again.
			if (!m_bInitialized)
			{
				m_pCScriptActions = new CScriptActions();
				m_pCScriptActions.Initialize();

				m_bInitialized = true;
			}

			m_pCLevel		= CServiceLocator.GetLevel();
			m_pCPlayer		= m_pCLevel.GetPlayer();
			m_ptk2dCamera	= (tk2dCamera) FindObjectOfType(typeof(tk2dCamera));
			
			if (m_ptk2dCamera == null)
			{
				Debug.Log("*** m_ptk2dCamera = null ***");
			}
			
			m_ptk2dSprite	= (tk2dSprite) (GameObject.Find("Avatar").GetComponent(typeof(tk2dSprite)));

			if (m_ptk2dSprite == null)
			{
				Debug.Log("*** m_ptk2dSprite = null ***");
			}
			
			m_pUserMessageText = (tk2dTextMesh) (GameObject.Find("UserMessageText")).GetComponent(typeof(tk2dTextMesh));

			if (m_pUserMessageText == null)
			{
				Debug.Log("*** m_pGoUserMessagePrimaryText = null ***");
			}
			
			m_pUserMessageSubText = (tk2dTextMesh) (GameObject.Find("UserMessageSubText")).GetComponent(typeof(tk2dTextMesh));

			if (m_pUserMessageSubText == null)
			{
				Debug.Log("*** m_pGoUserMessageSecondaryText = null ***");
			}
			
			m_pUnmountedSheep = (tk2dSprite)GameObject.Find("UnmountedSheep").GetComponent(typeof(tk2dSprite));
			m_pUnmountedSheep.renderer.enabled = false;

			TrucksHamsterBallAI pTrucksHamsterBallAI = (TrucksHamsterBallAI) GameObject.Find("TrucksHamsterBall").GetComponent(typeof(TrucksHamsterBallAI));
			// Gives the player's hamster ball model to the object that shows it; FixedUpdate
			// advances the same model each step.
			pTrucksHamsterBallAI.SetHamsterBall(m_pCPlayer.HamsterBall);
			
			m_pUserMessageText.renderer.enabled = false;
			m_pUserMessageSubText.renderer.enabled = false;

			UpdateAvatarPosition();
		}
		
		
		
		public void Deactivate()
		{
		}
		


		private void OnDestroy()
		{
		}
		


		private void OnMouseEnter()
		{
		}

		
		
		private void OnMouseExit()
		{
		}

		
		
		private void OnMouseDown()	
		{
		}



		//================================================================
		//	Swipe to Move Section
		//================================================================

		private void OnSwipeRight()
		{
			if (IsAvatarMoveable())
			{
				CLocation pCLocationA = m_pCPlayer.Location;
				CLocation pCLocationB = null;

				// The direction must be set before the search reads it and reset afterwards, or a
				// later keyboard-only search would still see this swipe. A destination is set only
				// when the search finds a different location.
				m_pSwipeDirection	= DirectionType.Right;
				pCLocationB 		= SelectTargetLocation();

				if (pCLocationA != pCLocationB)
				{
					m_pCPlayer.SetPlayersDestination(pCLocationB);
				}

				m_pSwipeDirection = DirectionType.None;
			}
		}
        


		private void OnSwipeLeft()
		{
			if (IsAvatarMoveable())
			{
				CLocation pCLocationA = m_pCPlayer.Location;
				CLocation pCLocationB = null;

				// A held arrow that comes earlier in SelectTargetLocation's order (Down, Up,
				// Right, Left) wins over this swipe.
				m_pSwipeDirection	= DirectionType.Left;
				pCLocationB 		= SelectTargetLocation();

				if (pCLocationA != pCLocationB)
				{
					m_pCPlayer.SetPlayersDestination(pCLocationB);
				}

				m_pSwipeDirection = DirectionType.None;
			}
		}
        


		private void OnSwipeUp()
		{
			if (IsAvatarMoveable())
			{
				CLocation pCLocationA = m_pCPlayer.Location;
				CLocation pCLocationB = null;

				m_pSwipeDirection	= DirectionType.Up;
				pCLocationB 		= SelectTargetLocation();

				if (pCLocationA != pCLocationB)
				{
					m_pCPlayer.SetPlayersDestination(pCLocationB);
				}

				m_pSwipeDirection = DirectionType.None;
			}
		}
        


		private void OnSwipeDown()
		{
			if (IsAvatarMoveable())
			{
				CLocation pCLocationA = m_pCPlayer.Location;
				CLocation pCLocationB = null;

				m_pSwipeDirection	= DirectionType.Down;
				pCLocationB 		= SelectTargetLocation();

				if (pCLocationA != pCLocationB)
				{
					m_pCPlayer.SetPlayersDestination(pCLocationB);
				}

				m_pSwipeDirection = DirectionType.None;
			}
		}
        


		private void OnTouchUp()
		{
			RaycastHit	pCRaycastHit;
			// Casts a ray from the main camera through the pointer, up to 100 units, and acts on
			// the name of the object hit.
			Ray			pCRay				= Camera.main.ScreenPointToRay(Input.mousePosition);
			CPlayer		pCPlayer			= m_pCLevel.GetPlayer();
			CLocation	pCLocationAvatar	= pCPlayer.Location;
			
			// Perform the ray cast
			if (Physics.Raycast(pCRay, out pCRaycastHit, 100f))
			{
				// Handle Button Press
				switch (pCRaycastHit.transform.name)
				{
				case "PauseButton":
					// Acting only outside a menu stops a second tap from pushing another pause
					// state; ResumeGameButtonAI later resumes sounds, exits the state and clears
					// InMenu.
					if (!m_pCLevel.InMenu)
					{
						CGameManager.GetAudioManager().PauseSounds();

						m_pCLevel.InMenu = true;
						CGameManager.GetStateManager().AddState(typeof(CPauseMenuState));
					}
					break;
					
				case "Avatar":
					if (   !m_pCLevel.IsEndOfDay
						&& !m_pCScriptActions.IsUserMessageActive()
						&& !m_pCLevel.GetPlayer().IsMovementLocked
						&& !m_pCLevel.InMenu)
					{
						// The avatar enters a location only if it stands on one with an active
						// stage and a Locked value of zero or less. Setting InTrailer halts this
						// screen's updates.
						if ((pCPlayer.Location != null) && (pCPlayer.Location.GetActiveStage() != null) && (pCPlayer.Location.Locked <= 0))
						{
							if (pCPlayer.Location.GetActiveStage().PlayEntrySound)
							{
								CGameManager.GetAudioManager().PlaySoundInstance("Door.Opens.And.Shuts");
							}

							m_pCLevel.InTrailer = true;
							CGameManager.GetStateManager().SetState(typeof(CLocationState));
						}
						else if ((pCPlayer.Location != null) && (pCLocationAvatar.Locked > 0) && m_bSoundPlayed)
						{
							StartCoroutine(PlayKingSaysLockedMethod());
						}
					}
					break;
					
				default:
					throw (new Exception("Error: " + this.gameObject.name + " has an Unknown Object!"));
				}
			}
		}



		public void HandleInput()
		{
			CLocation pCNewLocation = null;
			CLevel pCLevel = CServiceLocator.GetLevel();
			CPlayer pCPlayer = pCLevel.GetPlayer();
			CLocation pCOriginalLocation = CServiceLocator.GetLevel().GetPlayer().Location;

			// A held arrow moves the avatar as a swipe does; while it walks, the opposite arrow
			// turns it back.
			if (pCOriginalLocation == null)
			{
				// Location is null while the avatar walks between locations, and then a held arrow
				// can only reverse the walk. When the avatar stands still, a held arrow picks a
				// new destination. With no arrow held, the current location comes back and nothing
				// changes.
				if (pCPlayer.DestinationLocation != null)
				{
					ChangeDirection();
				}
			}
			else if (IsAvatarMoveable())
			{
				pCNewLocation = SelectTargetLocation();
				if (pCNewLocation != pCOriginalLocation)
				{
					pCPlayer.SetPlayersDestination(pCNewLocation);
				}
			}
		}



		private void ChangeDirection()
		{
			bool bChangeDirections = false;
			CLevel pCLevel = CServiceLocator.GetLevel();
			CPlayer pCPlayer = pCLevel.GetPlayer();
			
			// The Down check stands alone, while Up, Right and Left form an else-if chain. The
			// player turns around only when a held arrow points against the walking direction, for
			// example Left held while walking Right.
			if (Input.GetKey(KeyCode.DownArrow))
			{
				if (pCPlayer.GetDirection() == DirectionType.Up)
				{
					bChangeDirections = true;
				}
			}
			
			if (Input.GetKey(KeyCode.UpArrow))
			{
				if (pCPlayer.GetDirection() == DirectionType.Down)
				{
					bChangeDirections = true;
				}
			}
			else if (Input.GetKey(KeyCode.RightArrow))
			{
				if (pCPlayer.GetDirection() == DirectionType.Left)
				{
					bChangeDirections = true;
				}
			}
			else if (Input.GetKey(KeyCode.LeftArrow))
			{
				if (pCPlayer.GetDirection() == DirectionType.Right)
				{
					bChangeDirections = true;
				}
			}

			if (bChangeDirections)
			{
				pCPlayer.ReverseDirection();
			}
		}



		private CLocation SelectTargetLocation()
		{
			// Perform the search!!!
			CLocation pCTargetLocation, pCOriginalLocation;
			bool bValidDirection = false;
			float fDirectionRadians = 0.0f;
			float fAngleBetweenLocations;
			float fDiffBetween;
			CLevel pCLevel = CServiceLocator.GetLevel();
			
			pCOriginalLocation	= pCLevel.GetPlayer().Location;
			// Both start at the player's location. With no direction, or no neighbour in range,
			// that location is returned and callers set no destination.
			pCTargetLocation	= pCLevel.GetPlayer().Location;
			
			// Piedegree = 180
			// PiRadians = 3.14
			float fDegree = Mathf.PI/2;    // fDegree ends up being 90 degrees
			
			// Directions map to Up 0, Right π/2, Down π and Left 3π/2. The first match in the
			// order Down, Up, Right, Left decides.
			if (Input.GetKey(KeyCode.DownArrow) || (m_pSwipeDirection == DirectionType.Down))
			{
				fDirectionRadians = (float)(Mathf.PI);
				bValidDirection = true;
			}
			else if (Input.GetKey(KeyCode.UpArrow) || (m_pSwipeDirection == DirectionType.Up))
			{
				fDirectionRadians = (0.0f);
				bValidDirection = true;
			}
			else if (Input.GetKey(KeyCode.RightArrow) || (m_pSwipeDirection == DirectionType.Right))
			{
				fDirectionRadians = (float)(Mathf.PI / 2);
				bValidDirection = true;
			}
			else if (Input.GetKey(KeyCode.LeftArrow) || (m_pSwipeDirection == DirectionType.Left))
			{
				fDirectionRadians = (float)((3 * Mathf.PI) / 2);
				bValidDirection = true;
			}
			
			if (bValidDirection)
			{
				// foreach reads the starting location's list once, so reassigning pCTargetLocation
				// inside the loop doesn't change which neighbours are scanned.
				foreach (CLocation pCLocation in pCTargetLocation.ConnectedLocationList)
				{
					if (pCTargetLocation != pCLocation)
					{
						if ((pCLevel.GetPlayer().Location == pCOriginalLocation) || (pCLevel.GetPlayer().Location == pCLocation))
						{
							// The connection attribute is the angle to get to that location
							fAngleBetweenLocations = CVectorUtility.CalculateAngleBetween(pCOriginalLocation.Position, pCLocation.Position);		

							fDiffBetween = CVectorUtility.CalculateAngleDifference(fAngleBetweenLocations, fDirectionRadians);

							fDiffBetween = (float) Math.Abs(fDiffBetween);
							
							// fDegree starts at π/2 and shrinks to each better match. Only
							// neighbours less than 90 degrees off the direction qualify, the
							// closest one wins, and on a tie the earlier one stays. Example:
							// differences of 0.33 and then 0.07 radians make the first neighbour
							// the target, then the second.
							if (fDiffBetween < fDegree)
							{
								fDegree = fDiffBetween;
								pCTargetLocation = pCLocation;
							}
						}
					}
				}
			}
			return pCTargetLocation;
		}



		private int GetPlayerSpriteId(int iFrameID)
		{
			CLevel		pCLevel		= CServiceLocator.GetLevel();
			CPlayer		pCPlayer	= pCLevel.GetPlayer();
			int iSpriteId			= -1;
			
			// Frames 1 to 4 are the right-facing walk, which is mirrored for left. Frames 5 to 8
			// are the ladder climb, reached by adding 4. Any other number keeps -1 and throws.
			switch (iFrameID)
			{
				// Walk Right/Left Animation
			case 1:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Walking.Right.01");
				break;
				
			case 2:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Walking.Right.02");
				break;
				
			case 3:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Walking.Right.03");
				break;
				
			case 4:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Walking.Right.04");
				break;
				
				// Walk Up/Down Animation
			case 5:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Ladder.Climbing.01");
				break;
				
			case 6:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Ladder.Climbing.02");
				break;
				
			case 7:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Ladder.Climbing.03");
				break;
				
			case 8:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Kings.Avatar-Ladder.Climbing.04");
				break;
			}
			
			if (iSpriteId == -1)
			{
				throw (new Exception("*** Error: GetSpriteId() - Can't find Player Sprite ID = " + pCPlayer.GetAnimationFrame() + " ***"));
			}

			return iSpriteId;
		}
		


		private int GetSheepSpriteId(int iFrameID)
		{
			CLevel		pCLevel		= CServiceLocator.GetLevel();
			CPlayer		pCPlayer	= pCLevel.GetPlayer();
			int iSpriteId			= -1;
			
			// The eight sheep-riding frames are looked up by name on the avatar sprite, which
			// draws them; numbers outside 1 to 8 throw.
			switch (iFrameID)
			{
				// Walk Right/Left Animation
			case 1:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight01");
				break;
				
			case 2:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight02");
				break;
				
			case 3:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight03");
				break;
				
			case 4:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight04");
				break;

			case 5:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight05");
				break;
				
			case 6:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight06");
				break;
				
			case 7:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight07");
				break;
				
			case 8:
				iSpriteId = m_ptk2dSprite.GetSpriteIdByName("Avatar-BigSheepRight08");
				break;
			}
			
			if (iSpriteId == -1)
			{
				throw (new Exception("*** Error: GetSpriteId() - Can't find Sheep Sprite ID = " + pCPlayer.GetAnimationFrame() + " ***"));
			}
			
			return iSpriteId;
		}



        private bool IsAvatarMoveable()
        {
            // Movement needs a standing location and no end of day, user message, movement lock,
            // trailer or menu.
            if (   m_pCLevel.IsEndOfDay
                || m_pCScriptActions.IsUserMessageActive())
            {
                return false;
            }
            
            if (m_pCLevel.GetPlayer().IsMovementLocked)
            {
                return false;
            }

            if (m_pCPlayer.Location == null)
            {
                return false;
            }

            if (m_pCLevel.InTrailer)
            {
                return false;
            }

            if (m_pCLevel.InMenu)
            {
                return false;
            }

            return true;
        }



		private IEnumerator PlayKingSaysLockedMethod()
		{
			// The flag is cleared before the sound starts and set again after four seconds of
			// scaled time; in between, OnTouchUp won't start another run.
			m_bSoundPlayed = false;
			CGameManager.GetAudioManager().PlaySound("King.Says.Locked");
			yield return new WaitForSeconds(4);
			m_bSoundPlayed = true;
		}



		//=========================================
		//	Update Section
		//=========================================
		public override void Update()
		{
			if (   m_pCLevel.InTrailer
				|| m_pCLevel.InMenu
				|| m_pCLevel.IsMiniGameOpen)
			{
				return;
			}
			
			HandleInput();
			
			base.Update();
		}



		private void FixedUpdate()
		{
			if (   m_pCLevel.InTrailer
				|| m_pCLevel.InMenu
				|| m_pCLevel.IsMiniGameOpen)
			{
				return;
			}
				
			CPlayer pCPlayer = m_pCLevel.GetPlayer();

			pCPlayer.HamsterBall.Update();

			// Update the Sprite Image
			UpdateAvatarFrame();

			// UpdateAvatarPosition calls the player's own Update, so the frame above is picked
			// from the state before this step moves the player.
			UpdateAvatarPosition();

			// Execute Opening Scene scripts
			if (!m_bOpeningSceneLoaded && !m_pCScriptActions.GetExecuteCommands())
			{
				// Until this flag is set, each step passes the level's script commands to the
				// runner.
				m_bOpeningSceneLoaded = true;
			}
			else if (!m_bOpeningSceneLoaded)
			{
				m_pCScriptActions.Update(m_pCLevel.ScriptCommandList);
			}

			// Audio Start ========================================
			if (CGameManager.GetAudioManager().IsMusicEnabled())
			{
				// Checked every step, so the map track comes back once another clip has replaced
				// it.
				if (CGameManager.GetAudioManager().GetCurrentMusicAudioClipName() != "TPK.2-Map.Music")
				{
					CGameManager.GetAudioManager().PlayMusic("TPK.2-Map.Music");
				}
			}

			if (!m_pCLevel.IsEndOfDay)
			{
				if (   !m_pCScriptActions.IsUserMessageActive()
					&& !m_pCLevel.IsDark)
				{
					// Steps sound only by day, with no message showing and not in the dark. A
					// footstep takes priority over a ladder step in the same step.
					if (pCPlayer.GetFootstepSound())
					{
						CGameManager.GetAudioManager().PlaySound("Footstep");
					}
					else if (pCPlayer.GetLadderSound())
					{
						CGameManager.GetAudioManager().PlaySound("Ladder.Step");
					}
				}
			}

			// Process User Messages ==============================
			if (m_pCScriptActions.IsUserMessageActive())
			{
				// While a message is active, both texts are rebuilt and committed every step, so
				// changes in the script runner show at once.
				m_pUserMessageText.text = m_pCScriptActions.GetUserMessageText().ToString();
				m_pUserMessageText.Commit();

				m_pUserMessageSubText.text = m_pCScriptActions.GetUserMessageSecondaryText().ToString();
				m_pUserMessageSubText.Commit();
				
				m_pUserMessageText.renderer.enabled		= true;
				m_pUserMessageSubText.renderer.enabled	= true;
			}
			else
			{
				m_pUserMessageText.renderer.enabled		= false;
				m_pUserMessageSubText.renderer.enabled	= false;
			}
		}
		


		private void UpdateAvatarFrame()
		{
			CLevel pCLevel = CServiceLocator.GetLevel();
			CPlayer pCPlayer = pCLevel.GetPlayer();
			
			switch (pCPlayer.GetDirection())
			{
			case DirectionType.Left:
				m_ptk2dSprite.FlipX = true;

				if (!pCPlayer.MountedSheep)
				{
					m_ptk2dSprite.spriteId	= GetPlayerSpriteId(pCPlayer.GetAnimationFrame());
				}
				else
				{
					// BigSheepSprites
					m_ptk2dSprite.spriteId	= GetSheepSpriteId(pCPlayer.GetSheep().GetFrame());
				}
				break;
				
			case DirectionType.Right:
				m_ptk2dSprite.FlipX = false;

				if (!pCPlayer.MountedSheep)
				{
					m_ptk2dSprite.spriteId	= GetPlayerSpriteId(pCPlayer.GetAnimationFrame());
				}
				else
				{
					// BigSheepSprites
					m_ptk2dSprite.spriteId	= GetSheepSpriteId(pCPlayer.GetSheep().GetFrame());
				}
				break;
				
			case DirectionType.Up:
				// Adding 4 turns animation frames 1 to 4 into ladder frames 5 to 8; Up and Down
				// never use sheep frames and leave FlipX as it was.
				m_ptk2dSprite.spriteId = GetPlayerSpriteId(pCPlayer.GetAnimationFrame() + 4);
				break;
				
			case DirectionType.Down:
				m_ptk2dSprite.spriteId = GetPlayerSpriteId(pCPlayer.GetAnimationFrame() + 4);
				break;
			}
			
			if (pCPlayer.EnableSheep && !pCPlayer.MountedSheep)
			{
				Vector3 vecTemp;
				
				vecTemp = new Vector3();
				
				vecTemp.x = pCPlayer.GetSheepPosition().x;
				vecTemp.y = pCPlayer.GetSheepPosition().y;
				vecTemp.z = m_pUnmountedSheep.transform.localPosition.z;
				
				// Model y is flipped around 360 and raised by half the avatar's height plus 12.
				// Example: y 100 with extents.y 20 gives 360 - 100 + 20 + 12 = 292.
				vecTemp.y = 360 - vecTemp.y + m_ptk2dSprite.GetBounds().extents.y + 12;
				
				m_pUnmountedSheep.transform.localPosition	= vecTemp;
				m_pUnmountedSheep.renderer.enabled			= true;
			}
			else
			{
				m_pUnmountedSheep.renderer.enabled = false;
			}
		}
		


		private void UpdateAvatarPosition()
		{
			// Validate objects
			CLevel pCLevel = CServiceLocator.GetLevel();

			if (pCLevel == null)
			{
				Debug.Log("*** pCLevel = null ***");
			}
			
			CPlayer pCPlayer = pCLevel.GetPlayer();
			
			if (pCPlayer == null)
			{
				Debug.Log("*** pCPlayer = null ***");
			}

			// Update Avatar's Position on Screen
			pCPlayer.Update();

			Vector2		vecPosition	= Vector2.zero;
			Vector3		vecTemp		= Vector2.zero;

			// A standing avatar snaps to its location's position; between locations the player's
			// own position is used.
			if (pCPlayer.Location != null)
			{
				vecPosition = pCPlayer.Location.Position;
			}
			else
			{
				vecPosition = pCPlayer.GetPosition();
			}
			
			// The same flip, with 5 added: model y 200 and extents.y 32 give 360 - 200 + 32 + 5 =
			// 197.
			vecPosition.y = 360 - vecPosition.y + m_ptk2dSprite.GetBounds().extents.y + 5;
			m_ptk2dSprite.transform.localPosition = new Vector3(vecPosition.x, vecPosition.y, m_ptk2dSprite.transform.localPosition.z);
				
			vecTemp = m_ptk2dCamera.transform.localPosition;
			// The camera follows the avatar only sideways, clamped to -1280..1280, and its matrix
			// is refreshed after the move.
			vecTemp.x = Mathf.Clamp(vecPosition.x, -(640 * 2), (640 * 2));
			m_ptk2dCamera.transform.localPosition = vecTemp;
			
			m_ptk2dCamera.UpdateCameraMatrix();
		}
	}
}
