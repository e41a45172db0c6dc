/*
 * Keeps a list of GameObjects that callers register and later look up by name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VELRALIX.TrailerParkKingEp2.Controller.Services
{
	public class CRegistryManager : MonoBehaviour
	{	
		// Registry Variables
		private List<GameObject> m_pGameObjectList = new List<GameObject>();

		void Awake()	
		{
      }
		
		void Start()
		{

		}

		// Registers GameObject in Registry
		public void Add(GameObject go)
		{
         m_pGameObjectList.Add(go);
		}

		public void Remove(GameObject go)
		{
         m_pGameObjectList.Remove(go);
      }

		public void Clear()
		{
         m_pGameObjectList.Clear();
		}

		public GameObject Find(string name)
		{
        // Returns the first registered object with that name, or null. The same object may be
        // added more than once, and Remove drops only its first entry.
        return m_pGameObjectList.Find(x => x.name == name);
		}
	}
}
