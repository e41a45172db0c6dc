/*
 * Shows the tic-tac-toe screen and starts its AI against the opponent chosen by the activation
 * parameter. OnActivate(int) stores the value, then OnActivate enables the screen and passes it to
 * the AI's Initialize as an EnumOpponentList. Pausing deactivates the AI and disables the object.
 */
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public class CTicTacToeState : IGameState
    {
        #region Members
        /// <summary>
        /// Opponent index. OnActivate() called on its own reuses the last stored value, or 0 if
        /// none was ever set.
        /// </summary>
        private int m_iParam;

        #endregion

        #region Methods

        public CTicTacToeState()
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
            OnResume();

            TicTacToeScreenAI pTicTacToeScreenAI = (TicTacToeScreenAI)CGameManager.GetRegistryManager().Find("TicTacToeScreen").GetComponent(typeof(TicTacToeScreenAI));
            // The int is cast with no range check, so a value outside EnumOpponentList reaches
            // Initialize unchanged.
            pTicTacToeScreenAI.Initialize((EnumOpponentList)m_iParam);
        }

        public override void OnResume()
        {
            // Enable TicTacToeScreen GameObject
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("TicTacToeScreen");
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
            TicTacToeScreenAI pTicTacToeScreenAI = (TicTacToeScreenAI)CGameManager.GetRegistryManager().Find("TicTacToeScreen").GetComponent(typeof(TicTacToeScreenAI));
            pTicTacToeScreenAI.Deactivate();

            // Disable it
            GameObject pGameObject = CGameManager.GetRegistryManager().Find("TicTacToeScreen");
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
