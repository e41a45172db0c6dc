/*
 * Holds a conversation's settings, its lines, a cursor to the current line and a lock counter.
 * Initialize or Reset point the cursor at the first line. NextLine moves the cursor by looking up
 * a line OID, taken either from a chosen answer, from a pending command override, or from the
 * line's own NextLineOID. QueueNextLine and QueueNextConversation rewrite the current line's
 * targets, so the next NextLine call follows them.
 */
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Enumerations;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the definitions for a conversation. 
    /// </summary>
    public class CConversation
    {
        private int m_iOID;
        private string m_sText;
        private bool m_bAutoStartEnabled;
		private bool m_bOnClickEnabled;
		private bool m_bAutoExitEnabled;
		private bool m_bLeaveConversationEnabled;
		private bool m_bUseItemEnabled;
		/// <summary>
		/// Nesting count: each Lock adds one, each Unlock removes one, and the conversation counts
		/// as locked while the count is above zero. Two Locks need two Unlocks. An extra Unlock
		/// drives the count negative, so a later Lock then still leaves it unlocked.
		/// </summary>
		public int m_iLock;

        private StageTypeEnum? m_pStageTypeEnum;
		private CActor m_pCActor;
		private CActor m_pCItemActor;
		private CLine m_pCCurrentLine;
        private List<CLine> m_pCLineList = new List<CLine>();
		private bool m_bExcludeWordCount;
		private bool m_bIsDisabled = false;
        
        public CConversation()
        {

        }

		public void Initialize()
		{
			// Guards against a null or empty list and leaves the current line null in that case.
			// Reset has no such guard and throws on an empty list.
			if(m_pCLineList != null && m_pCLineList.Count > 0)
			{
				m_pCCurrentLine = m_pCLineList[0];
			}
		}

		public bool IsLocked()
		{
			if(m_iLock > 0)
			{
				return true;
			}

			return false;
		}

		public void Lock()
		{
			m_iLock++;
		}

		public void Unlock()
		{
			m_iLock--;
		}

		public int GetLock()
		{
			return m_iLock;
		}

		public void SetLock(int iLock)
		{
			m_iLock = iLock;
		}

		/// <summary>
		/// Linear search that returns the first line with the OID, or null when none matches. A
		/// null current line makes the other cursor methods throw on their next call.
		/// </summary>
		public CLine GetLineByOid(int iOID)
		{
			CLine pCLine = null;
			
			foreach (CLine pCLineTemp in m_pCLineList)
			{
				if(pCLineTemp.OID == iOID)
				{
					pCLine = pCLineTemp;
					break;
				}
			}

			return pCLine;
		}

		public CLine GetCurrentLine()
		{
			return m_pCCurrentLine;
		}
		
		public void Reset()
		{
			m_pCCurrentLine = m_pCLineList[0];
		}

		public void NextLine(int iAnswer)
		{
			// iAnswer is 1-based: answer 1 reads AnswerList[0] and follows its NextLineOID.
			m_pCCurrentLine = GetLineByOid(GetCurrentLine().AnswerList[iAnswer-1].NextLineOID);
		}

		public void NextLine()
		{
			// A pending override is used only once. The flag is cleared on the current line before
			// the cursor moves, so replaying that line later follows its normal NextLineOID.
			if(GetCurrentLine().CommandOverride)
			{
				GetCurrentLine().CommandOverride = false;
				m_pCCurrentLine = GetLineByOid(GetCurrentLine().CommandOverrideNextLineOID);
			}
			else
			{
				m_pCCurrentLine = GetLineByOid(GetCurrentLine().NextLineOID);
			}
		}

		public void QueueNextLine(int iNextLine)
		{
			// Changes the CLine object itself, which stays in LineList, so the new target still
			// applies after Reset replays the conversation.
			GetCurrentLine().NextLineOID = iNextLine;
		}

		public void QueueNextConversation(int iNextConversation)
		{
			GetCurrentLine().NextConversationOID = iNextConversation;
		}

        public int OID
        {
            get
            {
                return m_iOID;
            }
            set
            {
                m_iOID = value;
            }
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

        public bool AutoStartEnabled
        {
            get
            {
                return m_bAutoStartEnabled;
            }
            set
            {
                m_bAutoStartEnabled = value;
            }
        }
		
		public bool OnClickEnabled
		{
			get
			{
				return m_bOnClickEnabled;
			}
			set
			{
				m_bOnClickEnabled = value;
			}
		}
		
		public bool AutoExitEnabled
		{
			get
			{
				return m_bAutoExitEnabled;
			}
			set
			{
				m_bAutoExitEnabled = value;
			}
		}
		
		public bool LeaveConversationEnabled
		{
			get
			{
				return m_bLeaveConversationEnabled;
			}
			set
			{
				m_bLeaveConversationEnabled = value;
			}
		}

		public bool UseItemEnabled
		{
			get
			{
				return m_bUseItemEnabled;
			}
			set
			{
				m_bUseItemEnabled = value;
			}
		}

        public StageTypeEnum? StageType
        {
            get
            {
                return m_pStageTypeEnum;
            }
            set
            {
                m_pStageTypeEnum = value;
            }
        }

		public CActor Actor
		{
			get
			{
				return m_pCActor;
			}
			set
			{
				m_pCActor = value;
			}
		}

        public CActor ItemActor
        {
            get
            {
                return m_pCItemActor;
            }
            set
            {
                m_pCItemActor = value;
            }
        }

        public List<CLine> LineList
        {
            get
            {
                return m_pCLineList;
            }
            set
            {
                m_pCLineList = value;
            }
        }

		public bool ExcludeWordCount
		{
			get
			{
				return m_bExcludeWordCount;
			}
			set
			{
				m_bExcludeWordCount = value;
			}
		}

		public bool IsDisabled
		{
			get
			{
				return m_bIsDisabled;
			}
			set
			{
				m_bIsDisabled = value;
			}
		}
    }

}
