/*
 * On wake, finds the PauseMenuScreen object, registers it with the registry manager and hides it;
 * a scene without that object throws at once.
 */
using System;

using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Controller.Services;

using UnityEngine;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class PauseMenuScreenAI : MonoBehaviour
	{
		private GameObject m_pPauseMenuScreen;
		


		void Awake()
		{
			m_pPauseMenuScreen = GameObject.Find("PauseMenuScreen");

			if (m_pPauseMenuScreen != null)
			{
				CGameManager.GetRegistryManager().Add(m_pPauseMenuScreen);
			
				m_pPauseMenuScreen.SetActive(false);
			}
			else
			{
				throw (new Exception("ERROR: Unable to Find GameObject PauseMenuScreen"));
			}
		}
	}
}
