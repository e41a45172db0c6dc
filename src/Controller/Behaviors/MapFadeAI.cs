using UnityEngine;
using VELRALIX.TrailerParkKingEp2;
using VELRALIX.TrailerParkKingEp2.Controller;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	// The MapFadeAI Component
	public class MapFadeAI : MonoBehaviour
	{
		// Member variables
		private tk2dSprite m_pMapFadeSprite = null;
		
		/// <summary>
		/// The sprite is cached once; Update uses it without a null check, so this object needs a
		/// tk2dSprite.
		/// </summary>
		private void Start ()
		{
			// Get the current sprite
			m_pMapFadeSprite = this.GetComponent<tk2dSprite>();
		}

		private void Update ()
		{
			// Get the current level
			CLevel pLevel = CServiceLocator.GetLevel();
			
			// With no level loaded the mask keeps whatever visibility it had last.
			if (pLevel != null)
			{
				// Is the map dark?
				if (pLevel.IsDark)
				{
					//	Turn the fade mask ON
					m_pMapFadeSprite.renderer.enabled = true;
				}
				else
				{
					//	Turn the fade mask OFF
					m_pMapFadeSprite.renderer.enabled = false;
				}
			}
		}
	}
}
