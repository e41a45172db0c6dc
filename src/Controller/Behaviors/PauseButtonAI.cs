using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

using UnityEngine;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	/// <summary>
	/// Pause button highlight; the tap itself is handled by the map ray cast.
	/// </summary>
	public class PauseButtonAI : MonoBehaviour
	{
		//
		//	Initialize Script
		//
		void Start()
		{

		}



		private void OnMouseDown()
		{
		}

		
		
		private void OnMouseUp()
		{
		}

		
		private void OnTriggerEnter()
		{
		}



		//
		//	Detect when cursor is hovering over a clickable object
		//
		private void OnMouseEnter()
		{
			// If the script is not enabled, then don't do the following mouse events
			if (!enabled)
			{
				return;
			}

			// Tints the button red while hovered; hover events still arrive when the script is
			// disabled, hence the check.
			GetComponent<tk2dSprite>().color = Color.red;
		}


		//
		//	Detect when cursor left hovering over a clickable object
		//
		private void OnMouseExit()
		{
			// If the script is not enabled, then don't do the following mouse events
			if (!enabled)
			{
				return;
			}

			GetComponent<tk2dSprite>().color = Color.white;
		}



		//
		//	Update Sprite Script
		//
		void Update()
		{

		}
	}
}
