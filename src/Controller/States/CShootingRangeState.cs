/*
 * Shows the shooting range screen and manages its ShootingRangeScreenAI. Activating goes through
 * OnResume, which enables the ShootingRangeScreen object and initializes the AI. Deactivating goes
 * through OnPause, which deactivates the AI and then disables the object.
 */
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CShootingRangeState : IGameState
    {
        #region Methods

        public CShootingRangeState()
        {
        }

        #region IGameState

        /// <summary>
        /// Activate being called with Param
        /// </summary>
        /// <param name="iParam"></param>
        public override void OnActivate(int iParam)
        {
            // Just a Normal OnActivate...
            OnActivate();
        }

        public override void OnActivate()
        {
            OnResume();
        }

        /// <summary>
        /// Initialization lives here rather than in OnActivate, so the AI is initialized again
        /// every time the state resumes after a pause.
        /// </summary>
        public override void OnResume()
        {
            // Enable ShootingRangeScreen GameObject
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("ShootingRangeScreen");
            pGameObject.SetActive(true);

            // Always Call Initialize
            ShootingRangeScreenAI pShootingRangeScreenAI = (ShootingRangeScreenAI)CGameManager.GetRegistryManager().Find("ShootingRangeScreen").GetComponent(typeof(ShootingRangeScreenAI));
            pShootingRangeScreenAI.Initialize();
        }

        // Let OnPause handle things.
        public override void OnDeactivate()
        {
            OnPause();
        }

        public override void OnPause()
        {
            // Must Call De-Initialize
            ShootingRangeScreenAI pShootingRangeScreenAI = (ShootingRangeScreenAI)CGameManager.GetRegistryManager().Find("ShootingRangeScreen").GetComponent(typeof(ShootingRangeScreenAI));
            // Deactivate is called while the object is still active, before it is disabled below.
            pShootingRangeScreenAI.Deactivate();

            // Disable it
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("ShootingRangeScreen");
            pGameObject.SetActive(false);
        }
        #endregion

        private void OnDestroy()
        {
        }

        public override void OnUpdate()
        {
        }
        #endregion
    }
}
