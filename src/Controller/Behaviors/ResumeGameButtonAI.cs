/*
 * A click resumes paused sounds, exits the current state and clears the level's InMenu flag, which
 * undoes what MapScreenAI's pause tap set.
 */
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

using UnityEngine;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public class ResumeGameButtonAI : MonoBehaviour
	{
		private tk2dTextMesh	pTextMesh;



		//
		//	Initialize Script
		//
		void Start()
		{
			pTextMesh = this.GetComponent<tk2dTextMesh>();
		}



		private void OnMouseEnter()
		{
		}


		
		private void OnMouseExit()
		{
		}


		
		private void OnMouseDown()
		{
			CGameManager.GetAudioManager().ResumeSounds();
			CGameManager.GetStateManager().ExitState();
			// Once InMenu is false, MapScreenAI's updates run again and its pause button can open
			// the menu again.
			CServiceLocator.GetLevel().InMenu = false;
		}



		void Update()
		{

		}
	}
}
