// Stand-in for the Unity engine's object model: objects, components, behaviours and transforms,
// written from how the game's scripts call them. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type type) { m_Type0 = type; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] private string m_sName = "";
		[NonSerialized] internal bool m_bDestroyed;

		/// <summary>Reading the name of a destroyed object throws, as in the engine.</summary>
		public virtual string name
		{
			get { ThrowIfDestroyed(); return m_sName; }
			set { m_sName = value; }
		}

		internal void ThrowIfDestroyed()
		{
			if (m_bDestroyed) throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed");
		}

		public override string ToString() { return m_sName + " (" + GetType().Name + ")"; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool bANull = ReferenceEquals(a, null) || a.m_bDestroyed;
			bool bBNull = ReferenceEquals(b, null) || b.m_bDestroyed;
			if (bANull || bBNull) return bANull && bBNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Equals compares references only, so a destroyed object never equals null through it
		/// here. Unity's Equals treats a destroyed object as null, as the == operator above does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject pGameObject = obj as GameObject ?? (obj as Component)?.gameObject;
			if (pGameObject != null) pGameObject.transform.root.gameObject.m_bKeepOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored here, while Unity gives the copy that rotation.
			return Engine.Instantiate(original, position);
		}

		public static Object Instantiate(Object original)
		{
			GameObject pGameObject = original as GameObject ?? ((Component)original).gameObject;
			return Engine.Instantiate(original, pGameObject.transform.position);
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject pGameObject in Engine.AllObjects())
			{
				if (!pGameObject.activeInHierarchy) continue;
				Component pComponent = pGameObject.GetComponent(type);
				if (pComponent != null) return pComponent;
			}
			return null;
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string s) : base(s) { }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_pComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bKeepOnLoad;
		internal bool m_bAwake;
		internal bool m_bIsPrefab;
		private Transform m_pTransform;

		/// <summary>
		/// Any string is kept here, while Unity throws when the tag set is not defined in its tag
		/// list.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string sName)
		{
			name = sName;
			m_pTransform = new Transform();
			m_pTransform.m_pGameObject = this;
			m_pComponents.Add(m_pTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_pTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_bDestroyed || m_bIsPrefab || !m_bActiveSelf) return false;
				Transform pParent = m_pTransform.parent;
				return pParent == null || pParent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool bActive)
		{
			if (m_bActiveSelf == bActive) return;
			List<GameObject> pBefore = SelfAndDescendants().Where(g => g.activeInHierarchy).ToList();
			m_bActiveSelf = bActive;
			if (bActive) Engine.Wake(this);
			else foreach (GameObject pGameObject in pBefore) Engine.SendToAll(pGameObject, "OnDisable", true);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent pRequire in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(pRequire.m_Type0) == null) AddComponent(pRequire.m_Type0);
			}
			Component pComponent = (Component)Activator.CreateInstance(type);
			pComponent.m_pGameObject = this;
			m_pComponents.Add(pComponent);
			if (activeInHierarchy && !Engine.IsLoading) Engine.WakeComponent(pComponent);
			return pComponent;
		}

		public Component GetComponent(Type type) { return m_pComponents.FirstOrDefault(c => !c.m_bDestroyed && type.IsInstanceOfType(c)); }
		public Component GetComponent(string sType) { return m_pComponents.FirstOrDefault(c => !c.m_bDestroyed && c.GetType().Name == sType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>This object and its active descendants.</summary>
		internal IEnumerable<GameObject> SelfAndActiveDescendants()
		{
			yield return this;
			foreach (Transform pChild in m_pTransform.m_pChildren.ToList())
			{
				if (!pChild.gameObject.m_bActiveSelf) continue;
				foreach (GameObject pGameObject in pChild.gameObject.SelfAndActiveDescendants()) yield return pGameObject;
			}
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform pChild in m_pTransform.m_pChildren.ToList())
			{
				foreach (GameObject pGameObject in pChild.gameObject.SelfAndDescendants()) yield return pGameObject;
			}
		}

		/// <summary>
		/// The object itself is always searched first, even when inactive, because
		/// SelfAndActiveDescendants yields it without a check; GetComponentsInChildren below does
		/// the same. Unity returns only components on active GameObjects.
		/// </summary>
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject pGameObject in SelfAndActiveDescendants())
			{
				Component pComponent = pGameObject.GetComponent(type);
				if (pComponent != null) return pComponent;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			return SelfAndActiveDescendants().SelectMany(g => g.m_pComponents.Where(c => !c.m_bDestroyed && type.IsInstanceOfType(c))).ToArray();
		}

		public void SendMessage(string sMethodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.SendToAll(this, sMethodName, false) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + sMethodName + " has no receiver!");
			}
		}

		/// <summary>Finds an active object by name.</summary>
		public static GameObject Find(string sName)
		{
			return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == sName);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_pGameObject;

		public GameObject gameObject { get { return m_pGameObject; } }
		public Transform transform { get { return m_pGameObject.transform; } }
		public override string name { get { return m_pGameObject.name; } set { m_pGameObject.name = value; } }
		public string tag { get { return m_pGameObject.tag; } set { m_pGameObject.tag = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public Component GetComponent(Type type) { return m_pGameObject.GetComponent(type); }
		public Component GetComponent(string sType) { return m_pGameObject.GetComponent(sType); }
		public T GetComponent<T>() where T : Component { return m_pGameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type type) { return m_pGameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_pGameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_pGameObject.GetComponentsInChildren(type); }
		public void SendMessage(string sMethodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_pGameObject.SendMessage(sMethodName, options); }
	}

	public class Behaviour : Component
	{
		private bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && !Engine.IsLoading)
				{
					Engine.SendMessage(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_bAwoken;
		[NonSerialized] internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform m_pParent;
		[NonSerialized] internal readonly List<Transform> m_pChildren = new List<Transform>();
		private Vector3 m_vecLocalPosition = Vector3.zero;
		private Vector3 m_vecLocalScale = Vector3.one;
		private Vector3 m_vecEulerAngles = Vector3.zero;

		public Vector3 localPosition { get { return m_vecLocalPosition; } set { m_vecLocalPosition = value; } }
		public Vector3 localScale { get { return m_vecLocalScale; } set { m_vecLocalScale = value; } }
		public Vector3 eulerAngles { get { return m_vecEulerAngles; } set { m_vecEulerAngles = value; } }

		public Vector3 lossyScale
		{
			get { return m_pParent == null ? m_vecLocalScale : Vector3.Scale(m_pParent.lossyScale, m_vecLocalScale); }
		}

		/// <summary>World position: the parent's world position plus the local position times the
		/// parent's scale.</summary>
		public Vector3 position
		{
			// Parent rotation plays no part here, because eulerAngles is only stored, and the
			// setter likewise ignores it. In Unity the world position also turns with each
			// parent's rotation.
			get { return m_pParent == null ? m_vecLocalPosition : m_pParent.position + Vector3.Scale(m_vecLocalPosition, m_pParent.lossyScale); }
			set { m_vecLocalPosition = m_pParent == null ? value : Vector3.Divide(value - m_pParent.position, m_pParent.lossyScale); }
		}

		public Transform root { get { return m_pParent == null ? this : m_pParent.root; } }

		/// <summary>Re-parenting keeps the world position and scale, as in the engine.</summary>
		public Transform parent
		{
			get { return m_pParent; }
			set
			{
				Vector3 vecPosition = position;
				Vector3 vecScale = lossyScale;
				if (m_pParent != null) m_pParent.m_pChildren.Remove(this);
				m_pParent = value;
				if (m_pParent != null) m_pParent.m_pChildren.Add(this);
				position = vecPosition;
				m_vecLocalScale = m_pParent == null ? vecScale : Vector3.Divide(vecScale, m_pParent.lossyScale);
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_fSeconds;
		public WaitForSeconds(float fSeconds) { m_fSeconds = fSeconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_pOwner;
		internal IEnumerator m_pRoutine;
		internal float m_fResumeTime;
		internal bool m_bDone;
	}
}
