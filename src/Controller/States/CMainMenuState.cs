/*
 * Shows the main menu or the credits after reloading the menu scene. OnActivate(int) records which
 * screen is wanted, and OnActivate clears the registry and requests the scene. For build index 1,
 * OnLevelWasLoaded starts the menu music, enables the chosen screen and hides the loading screen.
 */
using System.Collections;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CMainMenuState : IGameState
    {
        /// <summary>
        /// Screen choice kept from OnActivate(int) until the scene has loaded. Calling OnActivate()
        /// alone leaves the last choice in place.
        /// </summary>
        private MainMenuEnum m_pMainMenuEnum;

        public CMainMenuState()
        {
        }

        /// <summary>
        /// Start Method
        /// </summary>
        private void Start()
        {
        }

        #region IGameState

        public override void OnActivate(int iParam)
        {
            if (iParam == (int) MainMenuEnum.MainMenu)
            {
                m_pMainMenuEnum = MainMenuEnum.MainMenu;
            }
            else if (iParam == (int) MainMenuEnum.Credits)
            {
                m_pMainMenuEnum = MainMenuEnum.Credits;
            }
            else
            {
                // Any other value throws before the scene is requested; name is this component's
                // GameObject name.
                throw new System.Exception(name + " unknown Param");
            }

            // Call Activate
            OnActivate();
        }

        // Must have an OnActivate
        public override void OnActivate()
        {
            // Clear the Registry Manager
            CGameManager.GetRegistryManager().Clear();

            // Load the Scene
            Application.LoadLevel("MainMenuScene");
        }

        // No Need for these.
        public override void OnDeactivate() { }

        // No Need for these.
        public override void OnResume() { }

        // No Need for these.
        public override void OnPause() { }

        // No Need for these.
        public override void OnUpdate() { }

        private IEnumerator OnLevelWasLoaded(int iLevel)
        {
            yield return true;

            if (iLevel == 1)
            {
                CGameManager.GetAudioManager().PlayMusic("TPK.2-Menu.Music");

                // Switch based on MainMenuEnum
                switch (m_pMainMenuEnum)
                {
                    // In each branch the chosen screen is enabled before LoadingScreen is hidden.
                    case MainMenuEnum.Credits:
                        CGameManager.GetRegistryManager().Find("CreditsScreen").SetActive(true);
                        CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(false);
                        break;

                    case MainMenuEnum.MainMenu:
                        CGameManager.GetRegistryManager().Find("MainMenuScreen").SetActive(true);
                        CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(false);
                        break;

                    // Treats any other enum value the same as MainMenu.
                    default:
                        CGameManager.GetRegistryManager().Find("MainMenuScreen").SetActive(true);
                        CGameManager.GetRegistryManager().Find("LoadingScreen").SetActive(false);
                        break;
                }
            }
        }
        #endregion
    }
}
