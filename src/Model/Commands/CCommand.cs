using System;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Commands
{
    /// <summary>
    /// CCommand is simply an object that will contain an ActionType
    /// and its parameters.
    /// 
    /// ActionType is the thing that denotes what kind of Command it is.
    /// </summary>
    public class CCommand
    {
        #region Members
        // Command Delay or Pre Command Delay
        private long m_lCommandDelay;

        // Post Command Delay
        private long m_lCommandPostDelay;

        /// <summary>
        /// A dead command is never reported as ready or post-ready.
        /// </summary>
        private bool m_bIsDead;
        private bool m_bIsComplete;
        private ActionType m_enumAction;
        private string m_sParam1;
        private string m_sParam2;
        private TimeSpan m_pElapsedTime = TimeSpan.Zero;
        #endregion

        #region Methods

        public CCommand()
        {
        }

        /// <summary>
        /// Only the pre-delay is reset here; the elapsed time and the post-delay are left as they
        /// are.
        /// </summary>
        public void Initialize()
        {
            m_lCommandDelay = 0;
        }

        /// <summary>
        /// Each call adds this frame's time, so it must be called exactly once a frame while
        /// waiting. For example, a 500 ms delay at 60 fps is reached after about 30 calls.
        /// </summary>
        public bool IsReady()
        {
            // If the Command is Dead Don't Allow It to Run
            if (m_bIsDead == false)
            {
                m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
                if (m_pElapsedTime >= TimeSpan.FromMilliseconds(m_lCommandDelay))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsPostReady()
        {
            // The post-delay is compared as seconds while the pre-delay uses milliseconds. This
            // method does not advance the elapsed time; IsReady does.
            if ((m_bIsDead == false) && (m_pElapsedTime >= TimeSpan.FromSeconds(m_lCommandPostDelay)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsComplete()
        {
            return m_bIsComplete;
        }

        public void SetComplete(bool bStatus)
        {
            m_bIsComplete = bStatus;
        }

        /// <summary>
        /// Gets or Sets the Action
        /// </summary>
        public ActionType Action
        {
            get { return m_enumAction; }
            set { m_enumAction = value; }
        }

        /// <summary>
        /// Gets or Sets the Param1
        /// </summary>
        public string Param1
        {
            get { return m_sParam1; }
            set { m_sParam1 = value; }
        }

        /// <summary>
        /// Gets or Sets the Param2
        /// </summary>
        public string Param2
        {
            get { return m_sParam2; }
            set { m_sParam2 = value; }
        }
        #endregion
    }
}
