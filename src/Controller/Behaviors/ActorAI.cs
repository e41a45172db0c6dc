/*
 * Mirrors a model actor onto this object's tk2dSprite every frame. Start fetches the sprite,
 * SetActor supplies the CActor, and until both exist Update does nothing. After that, Update turns
 * the actor's level coordinates plus its offset into a local position, copies its uniform scale,
 * and shows or hides the renderer by the actor's Visible flag.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain ;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class ActorAI : MonoBehaviour 
	{
        private CActor m_pCActor ;
        private tk2dSprite m_pActorSprite ;
        private Vector3 m_vecPosition ;
        private Vector3 m_vecScale ;

        void Start () 
        {
            m_pActorSprite = GetComponent<tk2dSprite>() ;

            // Vector2 values convert to Vector3 with z = 0, and Update overwrites z anyway.
            m_vecPosition = Vector2.zero ;
            m_vecScale    = Vector2.one  ;
        }

        public void SetActor( CActor pCActor )
        {
            m_pCActor = pCActor ;
        }

        void Update () 
        {
            if( null != m_pCActor && null != m_pActorSprite )
            {
                if( true == m_pCActor.Visible )
                {
                    //---Position
                    // xPos - 640(the offscreen camera middle)
                    // yPos - 360
                    //(because the y is flipped in the level we have to adjust for that)
                    m_vecPosition.x = m_pCActor.Position.x - 640.0f + m_pCActor.Offset.x ;
                    // Example: Position (700, 100) with Offset (10, 20) gives x = 700 - 640 + 10 =
                    // 70 and y = 360 - 100 - 20 = 240.
                    m_vecPosition.y = 360.0f - m_pCActor.Position.y - m_pCActor.Offset.y ;
                    // The sprite's existing z is kept so that its draw depth never changes.
                    m_vecPosition.z = m_pActorSprite.transform.localPosition.z ;

                    m_pActorSprite.transform.localPosition = m_vecPosition ;

                    //---Scalev
                    m_vecScale.x = m_pCActor.Scale ;
                    m_vecScale.y = m_pCActor.Scale ;
                    m_vecScale.z = 1.0f ;

                    m_pActorSprite.transform.localScale = m_vecScale ;
                    m_pActorSprite.renderer.enabled = true ;
                }
                else
                {
                    // A hidden actor keeps its last position and scale; only its renderer is
                    // turned off.
                    m_pActorSprite.renderer.enabled = false ;
                }
            }
        }
    }
}
