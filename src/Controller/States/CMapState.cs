/*
 * Shows and hides the map screens around a MapScreenAI. Activating or resuming enables MapScreen
 * and MapInterfaceScreen, then initializes the AI. Pausing or deactivating deactivates the AI
 * first, then disables both objects. Both screens are looked up by name and must be in the
 * registry, as CLevelState checks before switching here.
 */
using System.Collections;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CMapState : IGameState
    {
        public CMapState()
        {
        }

        private void Awake()
        {
        }

        private void Start()
        {
        }

        #region IGameState

        /// <summary>
        /// Activate being called with Param
        /// </summary>
        /// <param name="iParam"></param>
        public override void OnActivate(int iParam)
        {
            // Just in case Param is needed
            OnActivate();
        }

        /// <summary>
        /// Activate being called without Params
        /// </summary>
        public override void OnActivate()
        {
            OnResume();
        }

        public override void OnResume()
        {
            // Enable MapScreen GameObject
            CGameManager.GetRegistryManager().Find("MapScreen").SetActive(true);

            // Enable MapInterfaceScreen GameObject
            CGameManager.GetRegistryManager().Find("MapInterfaceScreen").SetActive(true);

            // Initialize the Map Screen AI
            MapScreenAI pMapScreenAI = (MapScreenAI)CGameManager.GetRegistryManager().Find("MapScreen").GetComponent(typeof(MapScreenAI));
            // Initialize runs on every resume, not only on first activation, and always after both
            // objects are enabled.
            pMapScreenAI.Initialize();
        }

        // Let OnPause() handle things.
        public override void OnDeactivate()
        {
            OnPause();
        }

        public override void OnPause()
        {
            // Deactivate AI
            MapScreenAI pMapScreenAI = (MapScreenAI)CGameManager.GetRegistryManager().Find("MapScreen").GetComponent(typeof(MapScreenAI));
            // The AI is deactivated while its GameObject is still active; both objects are
            // disabled afterwards.
            pMapScreenAI.Deactivate();

            // Disable the GameObjects
            CGameManager.GetRegistryManager().Find("MapScreen").SetActive(false);
            CGameManager.GetRegistryManager().Find("MapInterfaceScreen").SetActive(false);
        }

        public override void OnUpdate()
        {
        }

        /// <summary>
        /// Only yields once; this state does nothing in response to a scene load.
        /// </summary>
        private IEnumerator OnLevelWasLoaded(int iLevel)
        {
            yield return true;
        }
        #endregion
    }
}
