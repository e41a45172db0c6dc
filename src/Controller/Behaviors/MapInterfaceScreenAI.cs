/*
 * Finds the scene object named MapInterfaceScreen on Awake, registers it with the game manager's
 * registry and deactivates it, so it starts hidden and is reachable through the registry; if the
 * object is missing, an exception is thrown at load.
 */
using System;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2;
using VELRALIX.TrailerParkKingEp2.Controller;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	// The MapInterfaceScreenAI Class
	public class MapInterfaceScreenAI : MonoBehaviour
	{
		// Member variables
		private GameObject m_pMapInterfaceScreen = null;
		
		private void Awake()
		{
			m_pMapInterfaceScreen = GameObject.Find("MapInterfaceScreen");
			if (m_pMapInterfaceScreen != null) 
			{ 
				CGameManager.GetRegistryManager().Add(m_pMapInterfaceScreen);
				m_pMapInterfaceScreen.SetActive(false);
			}
			else
			{
				throw new Exception("ERROR: Unable to Find GameObject MapInterfaceScreen");
			}
		}
	}
}
