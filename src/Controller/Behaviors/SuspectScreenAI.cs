/*
 * Shows the suspects screen and marks each of the ten suspects the player has cleared with a cross
 * over the head. Awake finds the ten cross sprites and hides them, then registers and hides the
 * screen. OnEnable turns crosses on from the player's suspect states each time the screen is
 * shown. OnTouchUp returns to the location screen.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Enumerations;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{

    public class SuspectScreenAI : SwipeHandlerAI
    {
        private GameObject m_pSuspectScreen = null;

        /// <summary>
        /// Index i holds the sprite named Head-Cross.(i + 1), so suspect numbers 1 to 10 map to
        /// indices 0 to 9.
        /// </summary>
        private tk2dSprite[] m_pHeadCrossArray = new tk2dSprite[10];


        private void Awake()
        {
            for (int i = 0; i < 10; i++)
            {
                m_pHeadCrossArray[i] = GameObject.Find("Head-Cross." + (i + 1)).GetComponent(typeof(tk2dSprite)) as tk2dSprite;
                if (m_pHeadCrossArray[i] == null)
                {
                    throw new System.Exception(this.name + " can NOT find Head Cross Sprite");
                }

                m_pHeadCrossArray[i].renderer.enabled = false;
            }

            m_pSuspectScreen = GameObject.Find("Suspect Screen");

            if (m_pSuspectScreen != null)
            {
                CGameManager.GetRegistryManager().Add(m_pSuspectScreen);
                m_pSuspectScreen.SetActive(false);
            }
            else
            {
                throw new System.Exception("ERROR: Unable to Find GameObject SuspectScreen");
            }
        }


        private void OnEnable()
        {
            CLevel pCLevel = CServiceLocator.GetLevel();
            CPlayer pCPlayer = pCLevel.GetPlayer();
            
            for (int i = 0; i < 10; i++)
            {
                if (pCPlayer.GetSuspectState(i + 1) == SuspectStateEnum.Cleared)
                {
                    // Crosses are only turned on here, so one shown earlier stays shown.
                    m_pHeadCrossArray[i].renderer.enabled = true;
                }
            }
        }

        
        private void OnTouchUp()
        {
			// LocationScreen must already be registered with the registry manager for this lookup.
			CGameManager.GetRegistryManager().Find("LocationScreen").SetActive(true);
			m_pSuspectScreen.SetActive(false);
			// Set the Flag Regardless
			CServiceLocator.GetLevel().InMenu = false;
        }


        public override void Update()
        {
            base.Update();
        }
    }
}
