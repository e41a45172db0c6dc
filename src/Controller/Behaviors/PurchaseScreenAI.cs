/*
 * Runs a purchase screen. Awake finds the PurchaseScreen object, registers it and hides it.
 * Initialize resets the timer, starts the menu music and voice-over, hides the back button and
 * shows this object. A touch release raycasts to open the store page or leave the state.
 * FixedUpdate counts physics time, so the back button appears and becomes tappable only after
 * twenty seconds.
 */
using System;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class PurchaseScreenAI : SwipeHandlerAI
	{
		private GameObject m_pPurchaseScreen;
		private tk2dSprite m_pBackButton;

		/// <summary>
		/// Fixed-step time accumulated since Initialize, which resets it so each opening restarts
		/// the twenty-second wait.
		/// </summary>
		private TimeSpan m_tsDelay = TimeSpan.Zero;

		 
		public PurchaseScreenAI()
			:base()
		{
			
		}
		
		private void Awake()
		{
			m_pPurchaseScreen = GameObject.Find("PurchaseScreen");
			if (m_pPurchaseScreen != null)
			{
				VELRALIX.TrailerParkKingEp2.Controller.Services.CGameManager.GetRegistryManager().Add(m_pPurchaseScreen);
				m_pPurchaseScreen.SetActive(false);
			}
			else
			{
			throw new Exception("ERROR: Unable to Find GameObject PurchaseScreen");
			}
		}
		
		private void Start()
		{
		}
		
		private void OnEnable()
		{
		}

		public void Initialize()
		{

			m_tsDelay = TimeSpan.Zero;
			CGameManager.GetAudioManager().PlayMusic("TPK.2-Menu.Music");
			m_pBackButton = (tk2dSprite)GameObject.Find("BackButton").GetComponent(typeof(tk2dSprite));
			if (m_pBackButton == null)
			{
				Debug.Log("Error: Unable to Find Back Button...");
				Debug.Break();
			}
			else
			{
				m_pBackButton.renderer.enabled = false;
				m_pBackButton.collider.enabled = false;
			}
			CGameManager.GetAudioManager().PlayVoiceOver("VO/Purchase.TPK2", 100.0f);
			gameObject.SetActive(true);
			}
		
		public void Deactivate()
		{
			gameObject.SetActive(false);
		}
		        
        private void OnTouchUp()
        {
            RaycastHit hit;
            Ray f_tRay = tk2dCamera.Instance.camera.ScreenPointToRay(Input.mousePosition);
            
            if (Physics.Raycast(f_tRay, out hit, 100))
            {
			switch (hit.transform.name)
			{

				case "PurchaseButton":
				{
					UnityEngine.Application.OpenURL("market://details?id=com.example.TrailerParkKingEp2");
				}
				break;

				case "BackButton":
				{
					// Clears the level's mini-game flag before leaving the current state.
					VELRALIX.TrailerParkKingEp2.Model.Services.CServiceLocator.GetLevel().IsMiniGameOpen = false;
					CGameManager.GetStateManager().ExitState();
				}
				break;

			}
		}
	
        }

		void FixedUpdate()
		{
			m_tsDelay += TimeSpan.FromSeconds(Time.fixedDeltaTime);

			// At a 0.02 s fixed step this is reached after 1000 steps, and the enables then repeat
			// on every later step.
			if(m_tsDelay >= TimeSpan.FromSeconds(20))
			{
				m_pBackButton.renderer.enabled = true;
				m_pBackButton.collider.enabled = true;
			}

		}

		public override void Update()
		{
			base.Update();
		}
		
	}
}
