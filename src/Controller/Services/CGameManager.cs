/*
 * Keeps one persistent object that owns the audio, state, registry and input managers and hands
 * them out through static getters. In Awake the first instance wins. Later copies destroy
 * themselves, and the survivor is kept across scene loads, caches its child managers and finally
 * enables the state manager.
 */
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.Services
{
	public class CGameManager : MonoBehaviour
	{		
		/// <summary>
		/// These static references, and so all the getters, return null until the first Awake has
		/// run.
		/// </summary>
		private static CGameManager s_pCGameManager = null;
		
      private static CAudioManager s_pCAudioManager = null;
      private static CStateManager s_pCStateManager = null;
      private static CRegistryManager s_pCRegistryManager = null;
      private static CInputManager s_pCInputManager = null;
      		
       public static CGameManager GetGameManager()
		{
			return s_pCGameManager;
		}
		
       public static CAudioManager GetAudioManager()
		{
			return s_pCAudioManager;
		}
		
       public static CStateManager GetStateManager()
		{
			return s_pCStateManager;
		}
		
       public static CRegistryManager GetRegistryManager()
		{
			return s_pCRegistryManager;
		}
		
       public static CInputManager GetInputManager()
		{
			return s_pCInputManager;
		}
		
		void Awake()
		{
         Application.targetFrameRate = 60;
         
			// A second copy, such as one from loading a scene that holds this object again, is
			// destroyed, so the static references keep pointing at the first instance's children.
			if (s_pCGameManager != null) {
				Destroy(gameObject);
				return;
			}
			
			s_pCGameManager = this;
			DontDestroyOnLoad(gameObject);
			// GetComponentInChildren also searches this object itself. A missing component is only
			// logged, and its getter then returns null.
			s_pCAudioManager = GetComponentInChildren<CAudioManager>();
			if (s_pCAudioManager == null) {
            Debug.Log("Error: s_pCAudioManager is NULL!");
			}

         s_pCStateManager = GetComponentInChildren<CStateManager>();
         if (s_pCStateManager == null) {
            Debug.Log("Error: s_pCStateManager is NULL!");
         }

         s_pCRegistryManager = GetComponentInChildren<CRegistryManager>();
         if (s_pCRegistryManager == null) {
            Debug.Log("Error: s_pCRegistryManager is NULL!");
         }

         s_pCInputManager = GetComponentInChildren<CInputManager>();
         if (s_pCInputManager == null) {
            Debug.Log("Error: s_pCInputManager is NULL!");
         }

         // The state manager is enabled last, after every static reference has been set.
         s_pCStateManager.enabled = true;
		}

		void Start()
		{

		}
		
		void OnGUI()
  		{

      }
		
      void Update()
   	{

   	}		
	}
}
