/*
 * Draws a model sheep with a tk2d sprite. Start fetches the sprite and takes the sheep from the
 * current level. Every FixedUpdate then copies the sheep's position, frame number and visibility
 * onto the sprite. Model coordinates become the sprite's local coordinates by shifting the origin,
 * and SetFrame turns a frame number from 1 to 8 into a named sprite.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
    public class SheepAI : MonoBehaviour 
    {
        /// <summary>
        /// Model sheep read on each physics step; while it or the sprite is null, FixedUpdate does
        /// nothing.
        /// </summary>
        private CSheep m_pCSheep = null;

        private tk2dSprite m_pSheepSprite = null;

        /// <summary>
        /// Reused on every step instead of building new vectors; only x and y come from the model.
        /// </summary>
        private Vector3 m_vecPosition;
        private Vector3 m_vecScale;


        public SheepAI()
        {
        }

        private void Start()
        {
            m_pSheepSprite = GetComponent<tk2dSprite>();

            m_vecPosition = Vector2.zero;
            m_vecScale = Vector2.one;

            // Get the Model Sheep
            if (CServiceLocator.GetLevel() == null)
            {
                throw new System.Exception("ERROR: " + this.name + " has a NULL Level!");
            }

            // Replaces any sheep that SetSheep gave before Start ran, so a different sheep only
            // sticks if it is set after Start.
            m_pCSheep = CServiceLocator.GetLevel().GetSheep();
        }


        public void SetSheep(CSheep pCSheep)
        {
            m_pCSheep = pCSheep;
        }


        /// <summary>
        /// Frames 1 to 8 pick the matching BigSheepRight sprite; any other value, including 0,
        /// throws.
        /// </summary>
        private void SetFrame(int iFrame)
        {
            switch (iFrame)
            {
                case 1:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight01");
                    break;

                case 2:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight02");
                    break;

                case 3:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight03");
                    break;

                case 4:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight04");
                    break;

                case 5:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight05");
                    break;

                case 6:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight06");
                    break;

                case 7:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight07");
                    break;

                case 8:
                    m_pSheepSprite.spriteId = m_pSheepSprite.GetSpriteIdByName("Avatar-BigSheepRight08");
                    break;

                default:
                    throw new System.Exception(this.name + " has an unknown frame");
            }
        }


        private void FixedUpdate()
        {
            if ((m_pCSheep != null) && (m_pSheepSprite != null))
            {
                if (m_pCSheep.Visible == true)
                {
                    // Call Correct Origin. Transform from UnityEngine x=-640y=-360 to tk2d x=0y=0
                    m_vecPosition.x = m_pCSheep.Position.x - 640;
                    // Model y grows downwards, so it is flipped around 360; for example, model
                    // (700, 100) becomes local (60, 260).
                    m_vecPosition.y = (360 - m_pCSheep.Position.y);
                    // Keeps the sprite's existing depth, since the model has no z.
                    m_vecPosition.z = m_pSheepSprite.transform.localPosition.z;

                    m_pSheepSprite.transform.localPosition = m_vecPosition;

                    // Scale is forced back to 1 on every visible step, which undoes any other
                    // change to localScale.
                    m_vecScale.x = 1.0f;
                    m_vecScale.y = 1.0f;
                    m_vecScale.z = 1.0f;

                    m_pSheepSprite.transform.localScale = m_vecScale;


                    int iFrame = m_pCSheep.GetFrame();
                    SetFrame(iFrame);

                    // Visible... Turn On Renderer
                    m_pSheepSprite.renderer.enabled = true;
                }
                else
                {
                    // Not Visible... So Turn OFF Renderer
                    m_pSheepSprite.renderer.enabled = false;
                }
            }
        }
    }
}
