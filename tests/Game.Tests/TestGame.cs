using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace Game.Tests
{
	/// <summary>Starts the game through the host's scenes and loop, as a new process would.</summary>
	public static class TestGame
	{
		public static StringWriter Log;

		public static Player Start(int iFrames = 30)
		{
			// The game's services are statics that a new process would start empty.
			foreach (FieldInfo pField in typeof(CGameManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic)) pField.SetValue(null, null);
			CServiceLocator.UnregisterLevel();
			CServiceLocator.UnregisterMiniGame();
			Log = new StringWriter();
			Engine.Out = Log;
			Player pPlayer = Player.StartGame();
			pPlayer.Wait(iFrames);
			return pPlayer;
		}

		/// <summary>Runs frames until the condition holds; false if it never does within the limit.</summary>
		public static bool Until(Player pPlayer, System.Func<bool> pCondition, int iLimit = 120)
		{
			for (int i = 0; i < iLimit && !pCondition(); i++) pPlayer.Wait(1);
			return pCondition();
		}

		public static T Find<T>(string sName) where T : Component
		{
			return GameObject.Find(sName).GetComponent<T>();
		}

		public static string Text(string sName) { return Find<tk2dTextMesh>(sName).text; }

		public static bool Drawn(string sName)
		{
			GameObject pGameObject = GameObject.Find(sName);
			return pGameObject != null && pGameObject.GetComponent<Renderer>().enabled;
		}
	}
}
