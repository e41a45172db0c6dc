using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    /// <summary>
    /// Shows the pause menu on top of the current screen and stops the pause button's AI while the
    /// menu is open.
    /// </summary>
    public class CPauseMenuState : IGameState
    {
        #region Methods

        public CPauseMenuState()
        {
        }

        private void Start()
        {
        }

        #region IGameState

        public override void OnActivate(int iParam)
        {
            OnActivate();
        }

        /// <summary>
        /// Called to Activate the this Game State.
        /// </summary>
        public override void OnActivate()
        {
            // Stop the PauseButtonAI from driving
            // We don't null it out since we still want to do cool stuff with the
            // PauseButton (Scale, Color, etc).
            PauseButtonAI pPauseButtonAI = GameObject.Find("PauseButton").GetComponent("PauseButtonAI") as PauseButtonAI;
            // Only the behaviour is disabled, so the button can still be scaled and recoloured. A
            // scene without a "PauseButton" object throws here.
            pPauseButtonAI.enabled = false;
            OnResume();
        }

        /// <summary>
        /// Called it Resume the State after a Pause.
        /// </summary>
        public override void OnResume()
        {
            // Enable PauseMenuScreen GameObject
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("PauseMenuScreen");
            // Resume and pause only toggle the menu; the button's AI stays off until OnDeactivate.
            pGameObject.SetActive(true);
        }

        /// <summary>
        /// Called when we want to de-activate the State.
        /// </summary>
        public override void OnDeactivate()
        {
            // Let OnPause handle things.
            OnPause();

            // Restart the PauseButtonAI
            PauseButtonAI pPauseButtonAI = GameObject.Find("PauseButton").GetComponent("PauseButtonAI") as PauseButtonAI;
            // Re-enabled after the menu is hidden so the button only drives input once the menu is
            // gone.
            pPauseButtonAI.enabled = true;
        }

        /// <summary>
        /// Called if we need to pause the State.
        /// </summary>
        public override void OnPause()
        {
            // Disable PauseMenuScreen
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("PauseMenuScreen");
            pGameObject.SetActive(false);
        }

        public override void OnUpdate()
        {
        }
        #endregion

        private void Update()
        {
        }
        #endregion
    }
}
