/*
 * Tags a text button with the conversation or answer it stands for, so code handling the button
 * can tell which kind it holds and fetch it.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Enumerations;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
    public class TextButtonAI : MonoBehaviour
    {
        /// <summary>
        /// Both start null. IsConversation and IsAnswer only report whether each has been set, and
        /// nothing stops both from being set at once.
        /// </summary>
        private CConversation m_pCConversation = null;
        private CAnswer m_pCAnswer = null;


        void Start()
        {
        }


        public void SetConversation(CConversation pCConversation)
        {
            m_pCConversation = pCConversation;
        }


        public CConversation GetConversation()
        {
            return m_pCConversation;
        }


        public bool IsConversation()
        {
            if (m_pCConversation != null)
            {
                return true;
            }

            return false;
        }


        public void SetAnswer(CAnswer pCAnswer)
        {
            m_pCAnswer = pCAnswer;
        }


        public CAnswer GetAnswer()
        {
            return m_pCAnswer;
        }


        public bool IsAnswer()
        {
            if (m_pCAnswer != null)
            {
                return true;
            }

            return false;
        }
    }
}
