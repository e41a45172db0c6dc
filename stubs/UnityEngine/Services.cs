// Stand-in for the Unity engine's services that the game calls: time, log, input, application,
// camera, ray casts, renderers, colliders and particles. Not Unity's code; the sound device and
// the app store are stood in for by printed lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Time
	{
		internal static float deltaTimeFrame = 1.0f / 60.0f;

		/// <summary>Seconds of game time since the start.</summary>
		public static float time { get; internal set; }

		public static float fixedDeltaTime { get { return 0.02f; } }

		/// <summary>Inside FixedUpdate it reads the fixed step, as in the engine.</summary>
		public static float deltaTime { get { return Engine.InFixedUpdate ? fixedDeltaTime : deltaTimeFrame; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
		public static void Break() { Engine.Print("Debug.Break: the editor would pause here; play goes on"); }
	}

	public enum KeyCode { None, UpArrow, DownArrow, RightArrow, LeftArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>Input state, fed by the host once a frame through Feed.</summary>
	public static class Input
	{
		private static Vector3 s_vecMouse, s_vecNextMouse;
		private static bool s_bMouse, s_bLastMouse, s_bNextMouse;
		private static Touch[] s_pTouches = new Touch[0], s_pNextTouches = new Touch[0];
		private static HashSet<KeyCode> s_pKeys = new HashSet<KeyCode>(), s_pLastKeys = new HashSet<KeyCode>(), s_pNextKeys = new HashSet<KeyCode>();
		private static HashSet<string> s_pButtons = new HashSet<string>(), s_pNextButtons = new HashSet<string>();

		/// <summary>What the next frame reads: pointer, left button, touches, held keys, held buttons.</summary>
		public static void Feed(Vector2 vecMouse, bool bMouseHeld, Touch[] pTouches, IEnumerable<KeyCode> pKeys, IEnumerable<string> pButtons)
		{
			s_vecNextMouse = vecMouse;
			s_bNextMouse = bMouseHeld;
			s_pNextTouches = pTouches ?? new Touch[0];
			s_pNextKeys = new HashSet<KeyCode>(pKeys ?? new KeyCode[0]);
			s_pNextButtons = new HashSet<string>(pButtons ?? new string[0]);
		}

		internal static void BeginFrame()
		{
			s_vecMouse = s_vecNextMouse;
			s_bLastMouse = s_bMouse;
			s_bMouse = s_bNextMouse;
			s_pTouches = s_pNextTouches;
			s_pLastKeys = s_pKeys;
			s_pKeys = s_pNextKeys;
			s_pButtons = s_pNextButtons;
		}

		internal static void Reset()
		{
			Feed(Vector2.zero, false, null, null, null);
			BeginFrame();
			BeginFrame();
		}

		public static Vector3 mousePosition { get { return s_vecMouse; } }
		public static Touch[] touches { get { return s_pTouches; } }
		public static bool GetKey(KeyCode key) { return s_pKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_pKeys.Contains(key) && !s_pLastKeys.Contains(key); }
		public static bool GetButton(string sName) { return s_pButtons.Contains(sName); }
		public static bool GetMouseButton(int iButton) { return iButton == 0 && s_bMouse; }
		public static bool GetMouseButtonDown(int iButton) { return iButton == 0 && s_bMouse && !s_bLastMouse; }
		public static bool GetMouseButtonUp(int iButton) { return iButton == 0 && !s_bMouse && s_bLastMouse; }
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void LoadLevel(string sName) { Engine.LoadLevel(sName); }

		/// <summary>The app store's stand-in: the address is printed, nothing is bought and nothing
		/// answers that it was.</summary>
		public static void OpenURL(string sUrl) { Engine.Print("OpenURL: " + sUrl); }

		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>Draws something on screen: the tk2d sprites and text meshes.</summary>
	internal interface IDrawable
	{
		Vector3 LocalSize { get; }
		Vector3 LocalOffset { get; }
		string Describe();
		Color DrawColor { get; }
	}

	public class Renderer : Component
	{
		private bool m_bEnabled = true;

		/// <summary>Turning it on or off sends OnBecameVisible or OnBecameInvisible.</summary>
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (gameObject.activeInHierarchy && !Engine.IsLoading) Engine.SendToAll(gameObject, value ? "OnBecameVisible" : "OnBecameInvisible", false);
			}
		}

		internal IDrawable Drawable { get { return gameObject.m_pComponents.OfType<IDrawable>().FirstOrDefault(); } }

		/// <summary>The world box: the drawn thing's size times the world scale, at the world position.</summary>
		public Bounds bounds
		{
			get
			{
				IDrawable pDrawable = Drawable;
				Vector3 vecSize = pDrawable == null ? Vector3.zero : Vector3.Scale(pDrawable.LocalSize, transform.lossyScale);
				vecSize = new Vector3(Math.Abs(vecSize.x), Math.Abs(vecSize.y), Math.Abs(vecSize.z));
				Vector3 vecOffset = pDrawable == null ? Vector3.zero : Vector3.Scale(pDrawable.LocalOffset, transform.lossyScale);
				return new Bounds(transform.position + vecOffset, vecSize);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject pGameObject = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
				return pGameObject == null ? null : pGameObject.GetComponent<Camera>();
			}
		}

		/// <summary>Pixel-perfect and orthographic: the camera's position is the world point at the
		/// screen's bottom-left.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 vecScreen) { return transform.position + vecScreen; }

		public Ray ScreenPointToRay(Vector3 vecScreen)
		{
			Vector3 vecOrigin = transform.position;
			return new Ray(new Vector3(vecOrigin.x + vecScreen.x, vecOrigin.y + vecScreen.y, vecOrigin.z), new Vector3(0, 0, 1));
		}
	}

	public static class Physics
	{
		/// <summary>Hits the nearest enabled collider of an active object whose box holds the ray's
		/// x,y, within the distance along z.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float fDistance)
		{
			hitInfo = new RaycastHit();
			float fBest = float.PositiveInfinity;
			foreach (GameObject pGameObject in Engine.AllObjects())
			{
				if (!pGameObject.activeInHierarchy) continue;
				Collider pCollider = pGameObject.GetComponent<Collider>();
				Renderer pRenderer = pGameObject.GetComponent<Renderer>();
				if (pCollider == null || !pCollider.enabled || pRenderer == null) continue;
				Bounds pBounds = pRenderer.bounds;
				float fAlong = pBounds.center.z - ray.origin.z;
				if (ray.origin.x < pBounds.min.x || ray.origin.x > pBounds.max.x || ray.origin.y < pBounds.min.y || ray.origin.y > pBounds.max.y) continue;
				if (fAlong < 0 || fAlong > fDistance || fAlong >= fBest) continue;
				fBest = fAlong;
				hitInfo = new RaycastHit { transform = pGameObject.transform, collider = pCollider, distance = fAlong, point = new Vector3(ray.origin.x, ray.origin.y, pBounds.center.z) };
			}
			return hitInfo.transform != null;
		}
	}

	/// <summary>The particle system's stand-in: an emit prints a line.</summary>
	public class ParticleEmitter : Component
	{
		public void Emit() { Engine.Print("Particles: " + name + " emits at " + transform.position); }
	}
}
