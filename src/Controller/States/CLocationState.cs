using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    /// <summary>
    /// Shows the location screen and drives its AI input from this state's OnUpdate.
    /// </summary>
    public class CLocationState : IGameState
    {
        #region Methods

        #region IGameState

        /// <summary>
        /// Activate being called with Param
        /// </summary>
        /// <param name="iParam"></param>
        public override void OnActivate(int iParam)
        {
            OnActivate();
        }

        /// <summary>
        /// Activate being called without Params
        /// </summary>
        public override void OnActivate()
        {
            // The screen object has to be active before its AI is initialized, which is why
            // OnResume comes first.
            OnResume();

            LocationScreenAI pLocationScreenAI = (LocationScreenAI)CGameManager.GetRegistryManager().Find("LocationScreen").GetComponent(typeof(LocationScreenAI));
            pLocationScreenAI.Initialize();
        }

        public override void OnResume()
        {
            // Enable it
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("LocationScreen");
            pGameObject.SetActive(true);
        }

        public override void OnDeactivate()
        {
            // Let the OnPause() Method handle what we need.
            OnPause();
        }

        public override void OnPause()
        {
            // Must Call De-Initialize
            LocationScreenAI pLocationScreenAI = (LocationScreenAI)CGameManager.GetRegistryManager().Find("LocationScreen").GetComponent(typeof(LocationScreenAI));
            // The AI is deactivated while its object is still active, and the object is hidden
            // afterwards.
            pLocationScreenAI.Deactivate();

            // Disable it
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("LocationScreen");
            pGameObject.SetActive(false);
        }
        #endregion

        private void OnDestroy()
        {
        }

        public override void OnUpdate()
        {
            // Drive the AI from Within the State to ensure orderly Updates.
            LocationScreenAI pLocationScreenAI = (LocationScreenAI)CGameManager.GetRegistryManager().Find("LocationScreen").GetComponent(typeof(LocationScreenAI));
            // Input is polled here, so it only runs while this state is the one being updated.
            pLocationScreenAI.HandleInput();
        }
        #endregion
    }
}
