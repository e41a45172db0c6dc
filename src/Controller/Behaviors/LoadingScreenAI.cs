/*
 * Finds the scene object named LoadingScreen during Awake, adds it to the registry manager and
 * deactivates it. If no such object exists, Awake throws.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
    public class LoadingScreenAI : MonoBehaviour 
    {
        private GameObject 	  m_pLoadingScreen ;

        private void Awake()
        {
			m_pLoadingScreen = GameObject.Find( "LoadingScreen" ) ;

			if( null != m_pLoadingScreen )
			{
	            CGameManager.GetRegistryManager().Add( m_pLoadingScreen ) ;
				m_pLoadingScreen.SetActive( false )	;
			}
			else
			{
				throw new System.Exception( "ERROR: Unable to Find GameObject LoadingScreen" );
			}
        }
    }
}
