using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;

using UnityEngine;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	/// <summary>
	/// Leaves the game for the main menu, stopping map music first so it does not carry into the
	/// loading screen.
	/// </summary>
	public class QuitGameButtonAI : MonoBehaviour
	{
		private tk2dTextMesh	pTextMesh;



		//
		//	Initialize Script
		//
		void Start()
		{
			pTextMesh = this.GetComponent<tk2dTextMesh>();
		}


		//
		//	Detect when cursor is hovering over a clickable object
		//
		private void OnMouseEnter()
		{
		}


		//
		//	Detect when cursor left hovering over a clickable object
		//
		private void OnMouseExit()
		{
		}



		//
		//	Detect when cursor over this clicking object
		//
		private void OnMouseDown()
		{
			CGameManager.GetAudioManager().StopMusic();
			// The state change passes the main menu loading screen type as its argument.
			CGameManager.GetStateManager().SetState(typeof(CMainMenuState), (int) LoadingScreenType.LoadingMainMenu);
		}



		//
		//	Update Sprite Script
		//
		void Update()
		{

		}
	}
}
