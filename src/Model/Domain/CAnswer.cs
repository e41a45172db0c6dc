/*
 * Holds one answer choice: its text, the OIDs of the line and of the conversation it leads to, a
 * list of commands, and a completion flag that is set through SetComplete and read through
 * IsComplete.
 */
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Model.Commands;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the definition values for an Answer. 
    /// </summary>
    public class CAnswer
    {
		private string m_sText;
        /// <summary>
        /// Looked up by CConversation.NextLine(int), which passes it to GetLineByOid on the owning
        /// conversation.
        /// </summary>
        private int m_iNextLineOID;
        private int m_iNextConversationOID;
		private bool m_bIsComplete = false;
		/// <summary>
		/// Starts as an empty list, so callers can add commands without a null check unless the
		/// setter replaces it with null.
		/// </summary>
		private List<CCommand> m_pCCommandList = new List<CCommand>();
		
        public CAnswer()
        {

        }

		public void Initialize()
		{

		}

        public string Text
        {
            get
            {
                return m_sText;
            }
            set
            {
                m_sText = value;
            }
        }

        public int NextLineOID
        {
            get
            {
                return m_iNextLineOID;
            }
            set
            {
                m_iNextLineOID = value;
            }
        }

        public int NextConversationOID
        {
            get
            {
                return m_iNextConversationOID;
            }
            set
            {
                m_iNextConversationOID = value;
            }
        }

		public List<CCommand> CommandList
		{
			get
			{
				return m_pCCommandList;
			}
			set
			{
				m_pCCommandList = value;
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
		
    }

}
