/*
 * Base component for every game state: each state implements activation, with or without an int
 * parameter, plus deactivate, resume, pause and update.
 */
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.States
{
    public abstract class IGameState : MonoBehaviour
    {
        // Must Have These Methods
        public abstract void OnActivate();
        public abstract void OnActivate(int iParam);
        public abstract void OnDeactivate();
        public abstract void OnResume();
        public abstract void OnPause();
        public abstract void OnUpdate();
    }
}
