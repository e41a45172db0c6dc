/*
 * Shows the purchase screen and drives its PurchaseScreenAI. Activation enables the PurchaseScreen
 * object and then initializes the AI. Pausing or deactivating deactivates the AI and then disables
 * the object.
 */
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CPurchaseState : IGameState
    {
        #region Members
        private int m_iParam;

        #endregion

        #region Methods

        public CPurchaseState()
        {
        }

        #region IGameState
        public override void OnActivate(int iParam)
        {
            m_iParam = iParam;

            OnActivate();
        }

        public override void OnActivate()
        {
            // The object is enabled before Initialize, so the AI starts on an active screen.
            OnResume();

            PurchaseScreenAI pPurchaseScreenAI = (PurchaseScreenAI)CGameManager.GetRegistryManager().Find("PurchaseScreen").GetComponent(typeof(PurchaseScreenAI));
            pPurchaseScreenAI.Initialize();
        }

        /// <summary>
        /// Resume only re-enables the object. Initialize is called from OnActivate alone, so
        /// resuming after OnPause has run Deactivate does not re-initialize the AI.
        /// </summary>
        public override void OnResume()
        {
            // Enable PurchaseScreen GameObject
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("PurchaseScreen");
            pGameObject.SetActive(true);
        }

        // Let OnPause handle things.
        public override void OnDeactivate()
        {
            OnPause();
        }

        public override void OnPause()
        {
            // Must Call De-Initialize
            PurchaseScreenAI pPurchaseScreenAI = (PurchaseScreenAI)CGameManager.GetRegistryManager().Find("PurchaseScreen").GetComponent(typeof(PurchaseScreenAI));
            pPurchaseScreenAI.Deactivate();

            // Disable it
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("PurchaseScreen");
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
