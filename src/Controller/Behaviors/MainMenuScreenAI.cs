/*
 * Drives the main menu by raycasting from the pointer on each touch release and acting on the name
 * of the collider hit: opening a store page, toggling music, switching to the credits screen,
 * quitting, or starting a level. Starting a level passes through three one-way flags across
 * callbacks: OnTouchUp shows the loading screen and records the level, OnGUI marks that a GUI pass
 * has followed, and Update then requests CLevelState once. Screens are shared through the registry
 * manager, where Awake registers this menu and OnTouchUp looks up the loading and credits screens.
 */
using System;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2;
using VELRALIX.TrailerParkKingEp2.Controller;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	// The MainMenuScreenAI Class
	public class MainMenuScreenAI : SwipeHandlerAI
	{
		// Member variables
		private int m_iSelectedLevel = 1;
		
		/// <summary>
		/// Registered and deactivated in Awake, so the menu starts hidden until it is activated
		/// through the registry.
		/// </summary>
		private GameObject m_pMainMenuScreen = null;
		
		private tk2dTextMesh m_pPlayGameButton = null;
		private tk2dTextMesh m_pMusicButton = null;
		private tk2dTextMesh m_pCreditsButton = null;
		
		/// <summary>
		/// Set by any play choice; from then on OnTouchUp ignores touches, and this class never
		/// clears the flag.
		/// </summary>
		private bool m_bStartGame = false;
		private bool m_bLoadingScreenNowBeingDisplayed = false;
		private bool m_bLoadingInProgress = false;
		
		#region AI Methods

		/// <summary>
		/// Throwing here makes a scene without MainMenuScreen fail at load rather than on first
		/// use.
		/// </summary>
		private void Awake()
		{
			m_pMainMenuScreen = GameObject.Find("MainMenuScreen");
			
			if (m_pMainMenuScreen != null) 
			{ 
				CGameManager.GetRegistryManager().Add(m_pMainMenuScreen);
				m_pMainMenuScreen.SetActive(false);
			}
			else
			{
				throw new Exception("ERROR: Unable to Find GameObject MainMenuScreen");
			}
		}
		
		private void Start()
		{
			// Dynamically look for specific objects that we want to remember for later updating
			m_pPlayGameButton = (tk2dTextMesh)GameObject.Find("PlayGameButton").GetComponent(typeof(tk2dTextMesh));
			m_pMusicButton = (tk2dTextMesh)GameObject.Find("MusicToggleButton").GetComponent(typeof(tk2dTextMesh));
			m_pCreditsButton = (tk2dTextMesh)GameObject.Find("CreditsButton").GetComponent(typeof(tk2dTextMesh));
			
			// Sanity 
			if (m_pPlayGameButton == null ||
				m_pMusicButton == null ||
				m_pCreditsButton == null )
			{
				throw new Exception("Error: Unable to Find Objects in " + this.name);
			}
		}
		
		public override void Update ()
		{
			// Once the loading screen is displayed, load the selected level
			if (m_bLoadingScreenNowBeingDisplayed == true && m_bLoadingInProgress == false)
			{
				// Set before requesting the state so that later frames skip this branch and
				// CLevelState is requested only once.
				m_bLoadingInProgress = true;
				CGameManager.GetStateManager().SetState(typeof(CLevelState), m_iSelectedLevel);
			}

			base.Update();
		}
		
		private void OnTouchUp()
		{
			// Ignoring touches once a level start is underway stops a second tap from changing the
			// chosen level.
			if (m_bStartGame)
			{
				return;
			}

			// Declare a RayCastHit struct for the clicking
			RaycastHit pRaycastHit;
			
			// Convert our drag point into a Ray
			Ray pRay = Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
			
			// Check to see if our ray collided with the object to drag
			if (Physics.Raycast(pRay, out pRaycastHit, 100) == true)
			{
				// Only colliders within 100 units along the camera ray count, and the hit object's
				// name selects the action.
				switch (pRaycastHit.transform.name)
				{
					case "PurchaseButton":
						Application.OpenURL("market://details?id=com.examplestudio.TrailerParkKingEp2");
						break;
					case "MoreGamesButton":
						Application.OpenURL("market://search?q=pub:Example Studio");
						break;
					// Each play choice colours the play button green, plays the sound at 0.75
					// volume, shows the registered LoadingScreen and records a level from 1 to 4,
					// which Update later passes to CLevelState.
					case "PlayGameButton":
						m_pPlayGameButton.color = Color.green;
						m_pPlayGameButton.Commit();
						
						CGameManager.GetAudioManager().PlaySound("Sheep.Baa", 0.75f);
						
						CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(true);
						
						m_iSelectedLevel = 1;
						m_bStartGame = true;
						break;
					case "Act2":
						m_pPlayGameButton.color = Color.green;
						m_pPlayGameButton.Commit();
						
						CGameManager.GetAudioManager().PlaySound("Sheep.Baa", 0.75f);
						
						CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(true);

						m_iSelectedLevel = 2;
						m_bStartGame = true;
						break;
					case "Act3":
						m_pPlayGameButton.color = Color.green;
						m_pPlayGameButton.Commit();
						
						CGameManager.GetAudioManager().PlaySound("Sheep.Baa", 0.75f);
						
						CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(true);

						m_iSelectedLevel = 3;
						m_bStartGame = true;
						break;
					case "Act4":
						m_pPlayGameButton.color = Color.green;
						m_pPlayGameButton.Commit();
						
						CGameManager.GetAudioManager().PlaySound("Sheep.Baa", 0.75f);
						
						CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(true);

						m_iSelectedLevel = 4;
						m_bStartGame = true;
						break;
					case "MusicToggleButton":
						// The label and playback follow the audio manager's own music state, so
						// disabling also mutes and enabling also resumes.
						if (CGameManager.GetAudioManager().IsMusicEnabled())
						{
							// Update the display text to music off
							m_pMusicButton.text = "MUSIC: OFF";
							m_pMusicButton.Commit();
							
							// Disable the music
							CGameManager.GetAudioManager().DisableMusic();
							CGameManager.GetAudioManager().MuteMusic();
						}
						else
						{
							// Update the display text to music on
							m_pMusicButton.text = "MUSIC: ON";
							m_pMusicButton.Commit();
							
							// Enable the music
							CGameManager.GetAudioManager().EnableMusic();
							CGameManager.GetAudioManager().ResumeMusic();
						}
						break;
					case "CreditsButton":
						// Disable ourself
						m_pMainMenuScreen.SetActive(false);

						// Enable the Credits Screen
						CGameManager.GetRegistryManager().Find("CreditsScreen").SetActive(true);
						break;
					case "ExitGameButton":
						// For now, just quit
						Application.Quit();
						break;
					// Any other named collider hit here raises an exception, so every clickable
					// object in the menu needs a case.
					default:
						throw new Exception("Error: " + this.name + " has an Unknown Object!");
				}
			}
		}

		#endregion
		
		#region Internal Methods
		
		private void OnGUI()
		{
			// Setting this flag here rather than in OnTouchUp makes Update wait for a GUI pass
			// after the touch, giving the loading screen a chance to appear before the level
			// loads.
			if (m_bStartGame == true && m_bLoadingScreenNowBeingDisplayed == false)
			{
				m_bLoadingScreenNowBeingDisplayed = true;
			}
		}
		#endregion
	}
}
