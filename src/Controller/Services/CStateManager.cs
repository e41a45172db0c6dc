/*
 * Runs the game's state machine. Each state is an IGameState component found by type on this
 * object or its children. SetState replaces the current state, AddState pushes the current state
 * and activates another on top of it, and ExitState drops back to the last pushed state. Update
 * passes every frame to the current state's OnUpdate, and Start enters CLogoState.
 */
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;


namespace VELRALIX.TrailerParkKingEp2.Controller.Services
{
    public class CStateManager : MonoBehaviour
    {
        /// <summary>
        /// Null until Start runs, and null whenever the lookup for a requested type finds nothing.
        /// Every caller checks for null, so a missing state leaves the machine idle.
        /// </summary>
        private IGameState m_pCurrentState = null;
        /// <summary>
        /// Used as a stack: AddState appends to the end and ExitState takes from the end. SetState
        /// leaves it untouched.
        /// </summary>
        private List<IGameState> m_pIPreviousGameStateList = new List<IGameState>();

        public CStateManager()
        {
        }

        public IGameState GetStateManager()
        {
            // Returns the active state, not a manager, and returns null before Start.
            return m_pCurrentState;
        }

        // Use this for initialization
        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            SetState(typeof(CLogoState));
        }

        public void SetState(Type newStateType, int iParam)
        {
            if (m_pCurrentState != null)
                m_pCurrentState.OnDeactivate();
            // The lookup searches this object and its children. The 'as' cast also yields null for
            // a component that is not an IGameState.
            m_pCurrentState = GetComponentInChildren(newStateType) as IGameState;
            if (m_pCurrentState != null)
                m_pCurrentState.OnActivate(iParam);
        }
        public void SetState(Type newStateType)
        {
            if (m_pCurrentState != null)
                m_pCurrentState.OnDeactivate();
            m_pCurrentState = GetComponentInChildren(newStateType) as IGameState;
            if (m_pCurrentState != null)
                m_pCurrentState.OnActivate();
        }
        public void ExitState()
        {
            if (m_pCurrentState != null)
            {
                m_pCurrentState.OnDeactivate();
            }
            if (m_pIPreviousGameStateList.Count > 0)
            {
                // The restored state receives OnResume rather than OnActivate, so this call does
                // not set it up again.
                m_pCurrentState = m_pIPreviousGameStateList[m_pIPreviousGameStateList.Count - 1];
                m_pCurrentState.OnResume();
                m_pIPreviousGameStateList.RemoveAt(m_pIPreviousGameStateList.Count - 1);
            }
            else
            {
                // Reached when nothing was pushed, for example when ExitState runs on a state
                // entered through SetState.
                throw new Exception("Error: m_pIPreviousGameStateList does NOT exist");
            }
        }

        public void AddState(Type newStateType, int iParam)
        {
            if (m_pCurrentState != null)
            {
                // The pushed state gets no OnDeactivate or OnPause here; it only stops getting
                // OnUpdate until ExitState brings it back.
                m_pIPreviousGameStateList.Add(m_pCurrentState);
            }

            m_pCurrentState = GetComponentInChildren(newStateType) as IGameState;
            if (m_pCurrentState != null)
                m_pCurrentState.OnActivate(iParam);
        }

        public void AddState(Type newStateType)
        {
            if (m_pCurrentState != null)
            {
                m_pIPreviousGameStateList.Add(m_pCurrentState);
            }

            m_pCurrentState = GetComponentInChildren(newStateType) as IGameState;
            if (m_pCurrentState != null)
                m_pCurrentState.OnActivate();
        }

        // Update is called once per frame
        void Update()
        {
            if (m_pCurrentState != null)
                m_pCurrentState.OnUpdate();
        }
    }
}
