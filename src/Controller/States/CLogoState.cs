using System.Collections;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    /// <summary>
    /// Loads the logo scene and hands over to the main menu as soon as it has loaded.
    /// </summary>
    public class CLogoState : IGameState
    {
        #region Methods

        public CLogoState()
        {
        }

        private void Start()
        {
        }

        #region IGameState

        /// <summary>
        /// Must have an OnActivate
        /// </summary>
        /// <param name="iParam"></param>
        public override void OnActivate(int iParam)
        {
            // Do Nothing on Param because we don't need it here.
            OnActivate();
        }

        /// <summary>
        /// Must have an OnActivate
        /// </summary>
        public override void OnActivate()
        {
            // Clear the Registry Manager
            CGameManager.GetRegistryManager().Clear();

            // Load the Scene
            Application.LoadLevel("LogoScene");
        }

        // No Need for these.
        public override void OnDeactivate() { }

        // No Need for these.
        public override void OnResume() { }

        // No Need for these.
        public override void OnPause() { }

        // No Need for these.
        public override void OnUpdate() { }

        /// <summary>
        /// Runs after each scene load. The one-frame yield lets the scene's objects set up before
        /// the state changes.
        /// </summary>
        private IEnumerator OnLevelWasLoaded(int iLevel)
        {
            yield return true;

            // Index 0 is taken to be LogoScene, so this depends on the build order of scenes.
            if (iLevel == 0)
            {
                // SetState is called with no parameter, so m_pMainMenuEnum there keeps its default
                // value, which ends up at the main menu screen.
                CGameManager.GetStateManager().SetState(typeof(CMainMenuState));
            }
        }
        #endregion
        #endregion
    }
}
