// The host's typed input: turns each command into frames of the player loop, with the input the
// engine reads, and prints the screen. Part of the example that does the engine's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
	public class Player
	{
		public bool Stopped { get; private set; }
		private Vector2 m_vecMouse = new Vector2(640, 360);

		/// <summary>Builds LogoScene and returns the player that runs its frames.</summary>
		public static Player StartGame()
		{
			Engine.SceneBuilder = Scenes.Build;
			Engine.Start("LogoScene");
			return new Player();
		}

		private void Frame(bool bMouseHeld = false, Touch[] pTouches = null, KeyCode[] pKeys = null, string[] pButtons = null)
		{
			if (Stopped) return;
			Input.Feed(m_vecMouse, bMouseHeld, pTouches, pKeys, pButtons);
			Engine.Frame();
			if (Engine.QuitRequested) Stopped = true;
		}

		private static Touch At(Vector2 vecPoint, TouchPhase pPhase, Vector2 vecDelta = default(Vector2))
		{
			return new Touch { position = vecPoint, phase = pPhase, deltaPosition = vecDelta };
		}

		/// <summary>Touch and mouse press at a screen pixel (origin bottom-left), released next frame.</summary>
		public void Tap(float x, float y)
		{
			m_vecMouse = new Vector2(x, y);
			Frame(true, new[] { At(m_vecMouse, TouchPhase.Began) });
			Frame(false, new[] { At(m_vecMouse, TouchPhase.Ended) });
		}

		/// <summary>A touch moving from the first point to the second over a few frames.</summary>
		public void Swipe(float x1, float y1, float x2, float y2)
		{
			const int iSteps = 4;
			Vector2 vecFrom = new Vector2(x1, y1), vecStep = (new Vector2(x2, y2) - vecFrom) / iSteps;
			m_vecMouse = vecFrom;
			Frame(true, new[] { At(m_vecMouse, TouchPhase.Began) });
			for (int i = 1; i < iSteps; i++)
			{
				m_vecMouse = vecFrom + vecStep * i;
				Frame(true, new[] { At(m_vecMouse, TouchPhase.Moved, vecStep) });
			}
			m_vecMouse = new Vector2(x2, y2);
			Frame(false, new[] { At(m_vecMouse, TouchPhase.Ended, vecStep) });
		}

		public void Key(KeyCode pKey, int iFrames = 1)
		{
			for (int i = 0; i < iFrames; i++) Frame(pKeys: new[] { pKey });
		}

		public void Button(string sName) { Frame(pButtons: new[] { sName }); }

		public void Wait(int iFrames)
		{
			for (int i = 0; i < iFrames; i++) Frame();
		}

		public string Show() { return string.Join(Environment.NewLine, Engine.Screen()); }

		/// <summary>Runs one command line (see README).</summary>
		public void Run(string sLine)
		{
			string[] s = sLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (s.Length == 0 || s[0].StartsWith("#")) return;
			Func<int, float> f = i => float.Parse(s[i], CultureInfo.InvariantCulture);
			try
			{
				switch (s[0])
				{
					case "tap": Tap(f(1), f(2)); break;
					case "swipe": Swipe(f(1), f(2), f(3), f(4)); break;
					case "key": Key(Enum.Parse<KeyCode>(s[1]), s.Length > 2 ? (int)f(2) : 1); break;
					case "button": Button(s[1]); break;
					case "wait": Wait((int)f(1)); break;
					case "show": Console.WriteLine(Show()); break;
					case "quit": Stopped = true; break;
					default: throw new ArgumentException("unknown command: " + s[0]);
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				throw new ArgumentException("bad command: " + sLine);
			}
		}
	}
}
