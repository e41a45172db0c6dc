/*
 * Tracks buttons from Unity's Input Manager and tap flags set by other code. For named buttons it
 * keeps last-frame and this-frame pressed state in two dictionaries, refreshed in Update, so
 * IsNewButton reports a press only on the frame it begins. The back-button, avatar and four answer
 * flags are set to true by the Tap methods and stay true until the matching Reset is called.
 */
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.Services
{
	public class CInputManager : MonoBehaviour
	{		
      private bool m_bBackButtonTapped = false;
		private bool m_bAvatarTapped = false;
      /// <summary>
      /// Callers number answers 1 to 4, and the index used is iAnswer-1, so 0 or 5 throws
      /// IndexOutOfRangeException.
      /// </summary>
      private bool[] m_bAnswerTapped = { false, false, false, false };
      private System.Collections.Generic.Dictionary <string, bool> m_bLastInputState = new System.Collections.Generic.Dictionary<string, bool>();
      private System.Collections.Generic.Dictionary<string, bool> m_bCurrentInputState = new System.Collections.Generic.Dictionary<string, bool>();

      void Start()
		{
            // Last state starts as true, so a button already held when Start runs is not reported
            // as new; it must be released and pressed again. Each name must be defined in Unity's
            // Input Manager, or GetButton throws ArgumentException.
            m_bLastInputState.Add("Action", true);
            m_bCurrentInputState.Add("Action", Input.GetButton("Action"));

            m_bLastInputState.Add("Back", true);
            m_bCurrentInputState.Add("Back", Input.GetButton("Back"));

            m_bLastInputState.Add("Inventory", true);
            m_bCurrentInputState.Add("Inventory", Input.GetButton("Inventory"));

            m_bLastInputState.Add("Combine", true);
            m_bCurrentInputState.Add("Combine", Input.GetButton("Combine"));

            m_bLastInputState.Add("View", true);
            m_bCurrentInputState.Add("View", Input.GetButton("View"));

            m_bLastInputState.Add("Use", true);
            m_bCurrentInputState.Add("Use", Input.GetButton("Use"));

  			m_bLastInputState.Add("AvatarTap", true);
            m_bCurrentInputState.Add("AvatarTap", m_bAvatarTapped);
        }
 
       public bool IsNewButton(string sName)
		{
			// The ContainsKey checks make an unknown name return false instead of throwing
			// KeyNotFoundException. For example, Action released last frame (false) and held now
			// (true) gives true. The next Update copies true into last, so it returns false from
			// then on.
			if (m_bLastInputState.ContainsKey(sName) && m_bCurrentInputState.ContainsKey(sName) &&
            m_bLastInputState[sName] == false && m_bCurrentInputState[sName] == true) {
				return true;
			}
			
			return false;
		}

       public void TapAnswer(int iAnswer)
		{
			m_bAnswerTapped[iAnswer-1] = true;
		}
		
       public bool WasAnswerTapped(int iAnswer)
		{
			return m_bAnswerTapped[iAnswer-1];
		}

       public bool WasAnAnswerTapped()
		{
			return m_bAnswerTapped[0] || m_bAnswerTapped[1] || m_bAnswerTapped[2] || m_bAnswerTapped[3];
		}

       public void ResetAnswers()
		{
			for (int i = 0 ; i < 4 ; ++i) {
				m_bAnswerTapped[i] = false;
			}  
		}

       public bool WasBackButtonTapped()
      {
         return m_bBackButtonTapped;
      }

       public void ResetBackButton()
      {
         m_bBackButtonTapped = false;
      }

       public void TapBackButton()
      {
         m_bBackButtonTapped = true;
      }

       public bool WasAvatarTapped()
		{
			return m_bAvatarTapped;
		}
		
       public void ResetAvatarTap()
		{
			m_bAvatarTapped = false;
		}
		
       public void TapAvatar()
		{
			m_bAvatarTapped = true;
		}

      void Update()
      {
            // Each button copies current into last before reading the new value. Swapping these
            // two steps would lose the previous frame.
            m_bLastInputState["Action"] = m_bCurrentInputState["Action"];
            m_bCurrentInputState["Action"] = Input.GetButton("Action");

            m_bLastInputState["Back"] = m_bCurrentInputState["Back"];
            m_bCurrentInputState["Back"] = Input.GetButton("Back");

            m_bLastInputState["Inventory"] = m_bCurrentInputState["Inventory"];
            m_bCurrentInputState["Inventory"] = Input.GetButton("Inventory");

            m_bLastInputState["Combine"] = m_bCurrentInputState["Combine"];
            m_bCurrentInputState["Combine"] = Input.GetButton("Combine");

            m_bLastInputState["View"] = m_bCurrentInputState["View"];
            m_bCurrentInputState["View"] = Input.GetButton("View");

            m_bLastInputState["Use"] = m_bCurrentInputState["Use"];
            m_bCurrentInputState["Use"] = Input.GetButton("Use");

   	}		
	}
}
