/*
 * Maps a command action type to a short text naming the parameters that action expects, in order.
 */
using System.Text;
using VELRALIX.TrailerParkKingEp2.Enumerations;

namespace VELRALIX.TrailerParkKingEp2.Model.Services
{
	public static class CHelpInfoUtility
	{       
		/// <summary>
		/// The capacity of 100 is only an initial size. Action types not handled in the switch
		/// return an empty builder.
		/// </summary>
		public static StringBuilder GetParamHelpInfo(ActionType enumActionType)
		{
			StringBuilder sHelpInfo = new StringBuilder(100);
			
			switch (enumActionType) 
			{
			case ActionType.StartMiniGame:
				sHelpInfo.Append("sMiniGameName, iLocation, iStage");
				break;
            case ActionType.PlaySound:
				sHelpInfo.Append("sSoundName, iVolume, bLoop");
                break;
            case ActionType.PlayMusic:
                sHelpInfo.Append("sSoundName, iVolume");
                break;
			case ActionType.AddScreen:
				sHelpInfo.Append("iLocation");
				break;
			case ActionType.OnMiniGameResult:
				sHelpInfo.Append("iOnSuccessLine, iOnFailureLine");
				break;
			// Disable and Enable both take the same single act parameter.
			case ActionType.DisableActConversations:
				sHelpInfo.Append("iAct");
				break;
			case ActionType.EnableActConversations:
				sHelpInfo.Append("iAct");
				break;
			}
			
			return sHelpInfo;
		}       
	}
}
