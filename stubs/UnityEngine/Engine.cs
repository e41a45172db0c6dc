// Stand-in for the Unity engine's runtime: the player loop, messages, coroutines, deferred
// destroys, Instantiate and scene loading. The host builds the scenes and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Where every engine line goes (log, sound, address, particles, scene).</summary>
		public static TextWriter Out = Console.Out;

		/// <summary>Builds the named scene's objects; set by the host.</summary>
		public static Action<string> SceneBuilder;

		public static readonly string[] BuildScenes = { "LogoScene", "MainMenuScene", "MapScene" };

		public static bool QuitRequested { get; internal set; }
		public static int FrameCount { get; private set; }

		internal static bool IsLoading;
		internal static bool InFixedUpdate;

		private static readonly List<GameObject> s_pObjects = new List<GameObject>();
		private static readonly List<Object> s_pDestroyQueue = new List<Object>();
		private static readonly List<Coroutine> s_pCoroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_pMethods = new Dictionary<(Type, string), MethodInfo>();
		private static string s_sPendingScene;
		private static int s_iFixedSteps;
		private static GameObject s_pHovered;
		private static GameObject s_pPressed;

		internal static void Print(string sLine) { Out.WriteLine(sLine); }

		/// <summary>Starts over as a new process would: drops every object without a message, then
		/// builds the first scene and wakes it.</summary>
		public static void Start(string sFirstScene)
		{
			foreach (GameObject pGameObject in s_pObjects) pGameObject.m_bDestroyed = true;
			s_pObjects.Clear();
			s_pDestroyQueue.Clear();
			s_pCoroutines.Clear();
			s_sPendingScene = null;
			s_pHovered = s_pPressed = null;
			s_iFixedSteps = 0;
			FrameCount = 0;
			QuitRequested = false;
			Time.time = 0;
			Input.Reset();
			Resources.ClearCache();
			tk2dCamera.Instance = null;
			BuildScene(sFirstScene);
		}

		/// <summary>The printed screen: each drawn object on screen, front first, with its sprite
		/// name or text, its screen rectangle and its colour when not white.</summary>
		public static List<string> Screen()
		{
			Camera pCamera = Camera.main;
			Vector3 vecCamera = pCamera == null ? Vector3.zero : pCamera.transform.position;
			List<string> sLines = new List<string> { "Screen (camera at " + (int)vecCamera.x + "," + (int)vecCamera.y + "):" };
			var pDrawn = AllObjects().Where(g => g.activeInHierarchy)
				.Select(g => g.GetComponent<Renderer>()).Where(r => r != null && r.enabled && r.Drawable != null)
				.Select(r => (r, b: r.bounds)).Where(p => p.b.max.x >= vecCamera.x && p.b.min.x <= vecCamera.x + 1280 && p.b.max.y >= vecCamera.y && p.b.min.y <= vecCamera.y + 720)
				.OrderBy(p => p.b.center.z).ToList();
			foreach ((Renderer pRenderer, Bounds pBounds) in pDrawn)
			{
				Color pColor = pRenderer.Drawable.DrawColor;
				sLines.Add("  " + pRenderer.name + "  " + pRenderer.Drawable.Describe() + "  at " + Math.Round(pBounds.min.x - vecCamera.x) + "," + Math.Round(pBounds.min.y - vecCamera.y)
					+ " size " + Math.Round(pBounds.size.x) + "x" + Math.Round(pBounds.size.y) + (pColor == Color.white ? "" : "  " + pColor));
			}
			return sLines;
		}

		internal static void Register(GameObject pGameObject) { s_pObjects.Add(pGameObject); }

		internal static IEnumerable<GameObject> AllObjects()
		{
			return s_pObjects.Where(g => g.transform.parent == null && !g.m_bDestroyed && !g.m_bIsPrefab).ToList().SelectMany(g => g.SelfAndDescendants());
		}

		/// <summary>Keeps an object and its children out of the scene, as a prefab to copy.</summary>
		public static void MakePrefab(GameObject pGameObject)
		{
			foreach (GameObject pPart in pGameObject.SelfAndDescendants()) pPart.m_bIsPrefab = true;
		}

		public static void LoadLevel(string sName)
		{
			// An unknown scene throws here, whereas Unity logs an error and loads nothing. A valid
			// name is only recorded, and the scene changes at the end of the current Frame.
			if (Array.IndexOf(BuildScenes, sName) < 0) throw new Exception("Level '" + sName + "' is not in the build");
			s_sPendingScene = sName;
		}

		private static void BuildScene(string sName)
		{
			Print("Scene: " + sName + " loaded");
			IsLoading = true;
			List<GameObject> pBefore = s_pObjects.ToList();
			try { SceneBuilder(sName); }
			finally { IsLoading = false; }
			foreach (GameObject pGameObject in s_pObjects.Except(pBefore).Where(g => g.transform.parent == null).ToList())
			{
				if (pGameObject.activeInHierarchy) Wake(pGameObject);
			}
			FlushDestroys();
		}

		/// <summary>Awake (once) and OnEnable for each newly active object in this hierarchy.</summary>
		internal static void Wake(GameObject pRoot)
		{
			foreach (GameObject pGameObject in pRoot.SelfAndActiveDescendants().ToList())
			{
				if (!pGameObject.activeInHierarchy) continue;
				foreach (Component pComponent in pGameObject.m_pComponents.ToList()) WakeComponent(pComponent);
				pGameObject.m_bAwake = true;
			}
		}

		internal static void WakeComponent(Component pComponent)
		{
			MonoBehaviour pBehaviour = pComponent as MonoBehaviour;
			if (pBehaviour == null || pBehaviour.m_bDestroyed || !pBehaviour.gameObject.activeInHierarchy) return;
			if (!pBehaviour.m_bAwoken)
			{
				pBehaviour.m_bAwoken = true;
				SendMessage(pBehaviour, "Awake");
			}
			if (pBehaviour.enabled && pBehaviour.gameObject.activeInHierarchy) SendMessage(pBehaviour, "OnEnable");
		}

		private static MethodInfo FindMethod(Type type, string sName)
		{
			if (s_pMethods.TryGetValue((type, sName), out MethodInfo pMethod)) return pMethod;
			for (Type t = type; t != null && pMethod == null; t = t.BaseType)
			{
				pMethod = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == sName && m.GetParameters().Length <= 1);
			}
			s_pMethods[(type, sName)] = pMethod;
			return pMethod;
		}

		/// <summary>Calls the named message on one behaviour; an IEnumerator result runs as a
		/// coroutine. Returns whether the behaviour has it.</summary>
		internal static bool SendMessage(Component pComponent, string sName, object pArgument = null)
		{
			MethodInfo pMethod = FindMethod(pComponent.GetType(), sName);
			if (pMethod == null) return false;
			object[] pArguments = pMethod.GetParameters().Length == 1 ? new[] { pArgument } : null;
			object pResult;
			try { pResult = pMethod.Invoke(pComponent, pArguments); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (pResult is IEnumerator pRoutine) StartCoroutine((MonoBehaviour)pComponent, pRoutine);
			return true;
		}

		/// <summary>Sends a message to every behaviour of an object, enabled or not.</summary>
		internal static bool SendToAll(GameObject pGameObject, string sName, bool bEnabledOnly, object pArgument = null)
		{
			bool bReceived = false;
			foreach (MonoBehaviour pBehaviour in pGameObject.m_pComponents.OfType<MonoBehaviour>().ToList())
			{
				if (pBehaviour.m_bDestroyed || (bEnabledOnly && !pBehaviour.enabled)) continue;
				bReceived |= SendMessage(pBehaviour, sName, pArgument);
			}
			return bReceived;
		}

		private static List<MonoBehaviour> ActiveBehaviours()
		{
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_pComponents.OfType<MonoBehaviour>()).ToList();
		}

		private static void RunUpdates(string sName)
		{
			foreach (MonoBehaviour pBehaviour in ActiveBehaviours())
			{
				if (!pBehaviour.m_bDestroyed && pBehaviour.enabled && pBehaviour.gameObject.activeInHierarchy && pBehaviour.m_bStarted)
				{
					SendMessage(pBehaviour, sName);
				}
			}
		}

		/// <summary>One frame of the player loop.</summary>
		public static void Frame()
		{
			FrameCount++;
			// Every frame lasts exactly 1/60 s of game time, unlike in Unity, where deltaTime
			// follows the real time between frames.
			Time.deltaTimeFrame = 1.0f / 60.0f;
			Time.time = FrameCount / 60.0f;
			Input.BeginFrame();

			foreach (GameObject pGameObject in AllObjects().Where(g => g.activeInHierarchy && !g.m_bAwake).ToList()) Wake(pGameObject);

			SendMouseMessages();

			foreach (MonoBehaviour pBehaviour in ActiveBehaviours())
			{
				if (!pBehaviour.m_bStarted && pBehaviour.enabled && !pBehaviour.m_bDestroyed && pBehaviour.gameObject.activeInHierarchy)
				{
					pBehaviour.m_bStarted = true;
					SendMessage(pBehaviour, "Start");
				}
			}

			// Fixed steps of 0.02 s, as many as game time has reached: 5 for every 6 frames.
			while ((s_iFixedSteps + 1) * 6 <= FrameCount * 5)
			{
				s_iFixedSteps++;
				InFixedUpdate = true;
				try { RunUpdates("FixedUpdate"); }
				finally { InFixedUpdate = false; }
			}

			RunUpdates("Update");
			AudioSource.AdvanceAll(Time.deltaTimeFrame);
			RunCoroutines();
			RunUpdates("OnGUI");
			FlushDestroys();

			if (s_sPendingScene != null)
			{
				string sScene = s_sPendingScene;
				s_sPendingScene = null;
				foreach (GameObject pGameObject in AllObjects().Where(g => g.transform.parent == null && !g.m_bKeepOnLoad).ToList()) DestroyNow(pGameObject);
				BuildScene(sScene);
				int iIndex = Array.IndexOf(BuildScenes, sScene);
				foreach (GameObject pGameObject in AllObjects().Where(g => g.activeInHierarchy).ToList()) SendToAll(pGameObject, "OnLevelWasLoaded", false, iIndex);
			}
		}

		private static void SendMouseMessages()
		{
			Camera pCamera = Camera.main;
			GameObject pHit = null;
			if (pCamera != null && Physics.Raycast(pCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit pRaycastHit, float.PositiveInfinity))
			{
				pHit = pRaycastHit.transform.gameObject;
			}
			if (s_pHovered != pHit)
			{
				if (s_pHovered != null && s_pHovered.activeInHierarchy) SendToAll(s_pHovered, "OnMouseExit", false);
				s_pHovered = pHit;
				if (pHit != null) SendToAll(pHit, "OnMouseEnter", false);
			}
			if (Input.GetMouseButtonDown(0) && pHit != null)
			{
				s_pPressed = pHit;
				SendToAll(pHit, "OnMouseDown", false);
			}
			if (Input.GetMouseButtonUp(0) && s_pPressed != null)
			{
				GameObject pPressed = s_pPressed;
				s_pPressed = null;
				if (pPressed.activeInHierarchy) SendToAll(pPressed, "OnMouseUp", false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
		{
			Coroutine pCoroutine = new Coroutine { m_pOwner = pOwner, m_pRoutine = pRoutine };
			s_pCoroutines.Add(pCoroutine);
			Step(pCoroutine);
			return pCoroutine;
		}

		private static void Step(Coroutine pCoroutine)
		{
			if (!pCoroutine.m_pRoutine.MoveNext())
			{
				pCoroutine.m_bDone = true;
				return;
			}
			WaitForSeconds pWait = pCoroutine.m_pRoutine.Current as WaitForSeconds;
			// Only WaitForSeconds delays a coroutine here, by setting the time it resumes. Any
			// other yielded value, including another coroutine, resumes it on the next frame,
			// whereas Unity waits for a yielded coroutine to finish.
			pCoroutine.m_fResumeTime = pWait != null ? Time.time + pWait.m_fSeconds : 0;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine pCoroutine in s_pCoroutines.ToList())
			{
				// A coroutine ends with its object's deactivation or destruction.
				if (pCoroutine.m_bDone || pCoroutine.m_pOwner.m_bDestroyed || !pCoroutine.m_pOwner.gameObject.activeInHierarchy)
				{
					pCoroutine.m_bDone = true;
					continue;
				}
				if (Time.time + 1E-4f >= pCoroutine.m_fResumeTime) Step(pCoroutine);
			}
			s_pCoroutines.RemoveAll(c => c.m_bDone);
		}

		internal static void DestroyLater(Object pObject)
		{
			if (!ReferenceEquals(pObject, null) && !s_pDestroyQueue.Contains(pObject)) s_pDestroyQueue.Add(pObject);
		}

		private static void FlushDestroys()
		{
			while (s_pDestroyQueue.Count > 0)
			{
				Object pObject = s_pDestroyQueue[0];
				s_pDestroyQueue.RemoveAt(0);
				if (pObject.m_bDestroyed) continue;
				if (pObject is GameObject pGameObject) DestroyNow(pGameObject);
				else if (pObject is Component pComponent) DestroyComponent(pComponent);
			}
		}

		private static void DestroyComponent(Component pComponent)
		{
			if (pComponent is MonoBehaviour pBehaviour && pBehaviour.m_bAwoken)
			{
				if (pBehaviour.enabled && pBehaviour.gameObject.activeInHierarchy) SendMessage(pBehaviour, "OnDisable");
				SendMessage(pBehaviour, "OnDestroy");
			}
			pComponent.m_bDestroyed = true;
			pComponent.gameObject.m_pComponents.Remove(pComponent);
		}

		private static void DestroyNow(GameObject pRoot)
		{
			List<GameObject> pParts = pRoot.SelfAndDescendants().ToList();
			foreach (GameObject pGameObject in pParts)
			{
				foreach (MonoBehaviour pBehaviour in pGameObject.m_pComponents.OfType<MonoBehaviour>().ToList())
				{
					if (!pBehaviour.m_bAwoken) continue;
					if (pBehaviour.enabled && pGameObject.activeInHierarchy) SendMessage(pBehaviour, "OnDisable");
					SendMessage(pBehaviour, "OnDestroy");
				}
			}
			if (pRoot.transform.parent != null) pRoot.transform.parent.m_pChildren.Remove(pRoot.transform);
			foreach (GameObject pGameObject in pParts)
			{
				pGameObject.m_bDestroyed = true;
				foreach (Component pComponent in pGameObject.m_pComponents) pComponent.m_bDestroyed = true;
				s_pObjects.Remove(pGameObject);
			}
		}

		/// <summary>Copies the original's object with its children and components, and returns the
		/// copy's counterpart of what was passed. References inside the copied tree are pointed at
		/// the copies.</summary>
		internal static Object Instantiate(Object pOriginal, Vector3 vecPosition)
		{
			GameObject pSource = pOriginal as GameObject ?? ((Component)pOriginal).gameObject;
			Dictionary<object, object> pMap = new Dictionary<object, object>();
			GameObject pCopy = CopyTree(pSource, null, pMap);
			foreach (KeyValuePair<object, object> pPair in pMap.ToList())
			{
				if (pPair.Key is Component pFrom && !(pFrom is Transform)) CopyFields(pFrom, (Component)pPair.Value, pMap);
			}
			pCopy.transform.position = vecPosition;
			if (pCopy.activeInHierarchy) Wake(pCopy);
			return (Object)pMap[pOriginal];
		}

		private static GameObject CopyTree(GameObject pSource, Transform pParent, Dictionary<object, object> pMap)
		{
			GameObject pCopy = new GameObject(pParent == null ? pSource.name + "(Clone)" : pSource.name);
			pCopy.tag = pSource.tag;
			pCopy.m_bActiveSelf = pSource.m_bActiveSelf;
			pMap[pSource] = pCopy;
			pMap[pSource.transform] = pCopy.transform;
			if (pParent != null)
			{
				pCopy.transform.m_pParent = pParent;
				pParent.m_pChildren.Add(pCopy.transform);
			}
			pCopy.transform.localPosition = pSource.transform.localPosition;
			pCopy.transform.localScale = pSource.transform.localScale;
			pCopy.transform.eulerAngles = pSource.transform.eulerAngles;
			foreach (Component pComponent in pSource.m_pComponents.Where(c => !(c is Transform)))
			{
				Component pNew = (Component)Activator.CreateInstance(pComponent.GetType());
				pNew.m_pGameObject = pCopy;
				pCopy.m_pComponents.Add(pNew);
				pMap[pComponent] = pNew;
			}
			foreach (Transform pChild in pSource.transform.m_pChildren) CopyTree(pChild.gameObject, pCopy.transform, pMap);
			return pCopy;
		}

		private static void CopyFields(Component pFrom, Component pTo, Dictionary<object, object> pMap)
		{
			for (Type t = pFrom.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo pField in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Private fields are copied as well, unless they are readonly or
					// NonSerialized, whereas Unity's Instantiate copies only serialized fields and
					// leaves other private fields at their defaults.
					if (pField.IsNotSerialized || pField.IsInitOnly) continue;
					object pValue = pField.GetValue(pFrom);
					if (pValue != null && pMap.TryGetValue(pValue, out object pMapped)) pValue = pMapped;
					pField.SetValue(pTo, pValue);
				}
			}
		}
	}
}
