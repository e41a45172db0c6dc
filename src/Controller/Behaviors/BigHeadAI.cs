/*
 * Each fixed step, places a big-head sprite just above the level's big head picked by
 * m_iBigHeadID. The sprite is shown only while that big head exists and is visible, and it is also
 * hidden when no level is loaded.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class BigHeadAI : MonoBehaviour 
	{
        public int m_iBigHeadID ;

        private tk2dSprite m_pBigHeadSprite ;

		private void Start () 
        {
            m_pBigHeadSprite = GetComponent<tk2dSprite>() ;
        }

		private void FixedUpdate () 
        {
            CLevel pCLevel = CServiceLocator.GetLevel() ;
            if( null != pCLevel && null != m_pBigHeadSprite )
            {
                Vector3 vPosition = Vector2.zero ;
                // The ID is one-based: 1 selects the first list entry, so it must lie between 1
                // and the list count.
                CBigHead pCBigHead = pCLevel.GetBigHeadList()[ m_iBigHeadID - 1 ] ;
                if( null != pCBigHead && true == pCBigHead.Visible )
                {
                    vPosition.x = pCBigHead.Position.x;
                    // Example: Position.y 200 and half-height 30 give 360 - 200 + 30 + 5 = 195,
                    // which puts the sprite's bottom edge 5 units above the point. Unlike the
                    // actor view, x is copied without the 640 shift.
                    vPosition.y = 360.0f - pCBigHead.Position.y + m_pBigHeadSprite.GetBounds().extents.y + 5.0f ;
                    vPosition.z = m_pBigHeadSprite.transform.localPosition.z ;

                    m_pBigHeadSprite.transform.localPosition = vPosition ;

                    m_pBigHeadSprite.renderer.enabled = true ;
                }
                else
                {
                    m_pBigHeadSprite.renderer.enabled = false ;
                }
            }
            else if( null != m_pBigHeadSprite )
            {
                m_pBigHeadSprite.renderer.enabled = false ;
            }
        }
    }
}
