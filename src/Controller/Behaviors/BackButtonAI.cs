/*
 * Forwards clicks on a back-button sprite to the input manager's TapBackButton, but only while the
 * sprite's renderer is enabled, so a hidden button ignores clicks.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class BackButtonAI : MonoBehaviour 
	{
        private tk2dSprite m_pBackButton ;

		private void Start () 
        {
            m_pBackButton = GetComponent<tk2dSprite>() ;
        }

        void OnMouseEnter () 
        {
            return;
        }

        void OnMouseExit () 
        {
            return;
        }
        
        /// <summary>
        /// Unity calls OnMouseDown only when the object has a collider, and the call relies on
        /// Start having already set m_pBackButton.
        /// </summary>
        void OnMouseDown()
        {
            //do the same thing as the controller manager
            if( true == m_pBackButton.renderer.enabled )
            {
                CGameManager.GetInputManager().TapBackButton();
            }
        }

		void Update () 
        {
            return;
        }
    }
}
