// The host's start: builds LogoScene and runs the player loop on commands read from standard
// input, one a line. It does the engine's part for the game; see Player and Scenes.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main()
		{
			Player pPlayer = Player.StartGame();
			string sLine;
			while (!pPlayer.Stopped && (sLine = Console.ReadLine()) != null)
			{
				try { pPlayer.Run(sLine); }
				catch (ArgumentException e) { Console.WriteLine("? " + e.Message); }
			}
			return 0;
		}
	}
}
