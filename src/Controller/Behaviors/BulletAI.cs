/*
 * Each frame, copies a bullet model's position and uniform scale onto this object's Transform once
 * SetBullet has supplied the model. It has no visibility handling, so the object stays drawn
 * however the model changes.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain ;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class BulletAI : MonoBehaviour 
	{
        private CBullet m_pCBullet ;
        private Transform m_pBulletView ;
        private Vector3 m_vecPosition ;
        private Vector3 m_vecScale ;

        void Start () 
        {
            // This gives the same Transform as this.transform.
            m_pBulletView = GetComponent<Transform>() ;

            m_vecPosition = Vector2.zero ;
            m_vecScale    = Vector2.one  ;
        }

        public void SetBullet ( CBullet pCBullet )
        {
            m_pCBullet = pCBullet ;
        }

        void Update () 
        {
            if( null != m_pCBullet && null != m_pBulletView )
            {
                //---Position
                // xPos - 640(the offscreen camera middle)
                // yPos - 360
                //(because the y is flipped in the level we have to adjust for that)
                m_vecPosition.x = m_pCBullet.Position.x - 640.0f;
                // Example: a bullet at level (640, 360) maps to local (0, 0), and one at (700,
                // 100) maps to (60, 260).
                m_vecPosition.y = 360.0f - m_pCBullet.Position.y ;
                // The current z is kept so that depth ordering is left untouched.
                m_vecPosition.z = m_pBulletView.transform.localPosition.z ;

                m_pBulletView.transform.localPosition = m_vecPosition ;

                //---Scalev
                m_vecScale.x = m_pCBullet.Scale ;
                m_vecScale.y = m_pCBullet.Scale ;
                // Only x and y follow the model; z stays at 1.
                m_vecScale.z = 1.0f ;

                m_pBulletView.transform.localScale = m_vecScale ;
            }
        }
	}
}
