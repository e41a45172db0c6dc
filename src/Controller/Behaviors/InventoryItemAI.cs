/*
 * Holds the CItem for an inventory slot through SetItem and GetItem. Update shows the slot's
 * sprite only while an item is assigned, so SetItem(null) hides it.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain ;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class InventoryItemAI : MonoBehaviour 
	{
        private CItem m_pCItem ;
        private tk2dSprite m_pSpriteView ;

        private void Start () 
        {
            m_pSpriteView = GetComponent<tk2dSprite>() ;
        }

        public void SetItem( CItem pCItem )
        {
            m_pCItem = pCItem ;
        }

        public CItem GetItem()
        {
            return m_pCItem ;
        }

        private void Update () 
        {
            // Until Start has fetched the sprite, Update leaves the renderer untouched.
            if( null != m_pSpriteView )
            {
                if( null != m_pCItem  )
                {
                    m_pSpriteView.renderer.enabled = true ;
                }
                else
                {
                    m_pSpriteView.renderer.enabled = false ;
                }
            }
        }
	}
}
