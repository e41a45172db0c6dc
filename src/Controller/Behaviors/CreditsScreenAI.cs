/*
 * Scrolls the credits screen and returns to the main menu on touch. Awake finds CreditsScreen,
 * registers it and hides it. Each time the screen is enabled, OnEnable resets the Screen Position
 * object's y to 0. FixedUpdate then raises it by 2 units per step and wraps it back at 2630, while
 * Update passes control on to the swipe handling in the base class.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
    public class CreditsScreenAI : SwipeHandlerAI 
    {
        private GameObject 	  m_pCreditsScreen ;
        private GameObject    m_pScreenPosition ;
        private Vector3       m_vecPosition = Vector3.zero ;

        private void Awake()
        {
			m_pCreditsScreen = GameObject.Find( "CreditsScreen" ) ;

			if( null != m_pCreditsScreen )
			{
	            CGameManager.GetRegistryManager().Add( m_pCreditsScreen ) ;
				m_pCreditsScreen.SetActive( false )	;
			}
			else
			{
				// A missing CreditsScreen object stops Awake with an exception.
				throw new System.Exception( "ERROR: Unable to Find GameObject CreditsScreen" );
			}
        }

        private void Start()
        {

			return ;
        }
		
		private void OnEnable()
		{
			m_pScreenPosition = GameObject.Find( "Screen Position" ) ;
			if( null == m_pScreenPosition )
			{
				throw new System.Exception( "Error: Unable to Find Objects in " + this.name );
			}
			
			m_vecPosition 			 = m_pScreenPosition.transform.localPosition ;
			
			m_vecPosition.y			 = 0.0f ;
			
			m_pScreenPosition.transform.localPosition = m_vecPosition ;

            return;
		}
		
		private void OnTouchUp()
		{
            CGameManager.GetRegistryManager().Find("MainMenuScreen").SetActive(true);
			m_pCreditsScreen.SetActive( false ) ;
        }

		private void FixedUpdate()
		{
			// The position is read again each step, so any x or z set elsewhere is kept.
			m_vecPosition = m_pScreenPosition.transform.localPosition ;
			
			m_vecPosition.y	   += 2.0f ;

			// At Unity's default fixed step of 0.02 s this is 100 units per second, so one full
			// loop takes about 26 seconds.
			if( m_vecPosition.y >= 2630.0f )
			{
				m_vecPosition.y       = 0.0f ;
			}

			m_pScreenPosition.transform.localPosition = m_vecPosition ;
		}
		
        public override void Update ()
        {
            base.Update() ;

            return ;
        }
    }
}
