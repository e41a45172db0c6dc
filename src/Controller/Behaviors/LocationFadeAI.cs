/*
 * Each frame, turns the fade sprite's renderer on while the current level reports InTrailer and
 * off otherwise.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class LocationFadeAI : MonoBehaviour 
	{
        tk2dSprite m_pLocationFadeSprite ;

		private void Start () 
        {
            m_pLocationFadeSprite = GetComponent< tk2dSprite >() ;
        }

        private void Update()
        {
            CLevel pLevel = CServiceLocator.GetLevel() ;

            // When no level is available, the renderer keeps whatever state it last had.
            if( null != pLevel )
            {
                if( true == pLevel.InTrailer )
                {
                    m_pLocationFadeSprite.renderer.enabled = true ;
                }
                else
                {
                    m_pLocationFadeSprite.renderer.enabled = false ;
                }
            }
        }
    }
}
