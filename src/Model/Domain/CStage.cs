/*
 * Describes one stage: its settings, its actors and its script commands, plus pointer queries over
 * the actors. OnHover and OnClick walk the actors from the highest DrawOrder down, breaking ties
 * by lower OID. For each actor they refresh its hit circles from its position, offset, angle and
 * scale, and they stop at the first enabled actor under the point. OnHover also asks the level
 * service for a conversation with that actor. The Find methods search by OID, by name or for the
 * neighbouring OID.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Domain {
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using Services;
  using Enumerations;
  using Commands;

  public class CStage {

    // declarations
    private int m_iOID;
    private string m_sName;
    private StageTypeEnum m_pStageTypeEnum;
    private bool m_bShowBeer;
    private string m_sMusicName;
    private int m_iMusicVolume;
    private bool m_bExitToMap = false;
    private bool m_bExitLocked = false;
    private bool m_bPlayEntrySound = false;
    private List<CActor> m_pCActorList = new List<CActor>();
    private List<CCommand> m_pCScriptCommandList = new List<CCommand>();
    
    public CStage() {
    }

    public void Initialize() {
    }  

    public int OID {
      get {
        return m_iOID;
      }
      set {
        m_iOID = value;
      }
    }
    
    public string Name {
      get {
        return m_sName;
      }
      set {
        m_sName = value;
      }
    }
    
    public StageTypeEnum StageType {
      get {
        return m_pStageTypeEnum;
      }
      set {
        m_pStageTypeEnum = value;
      }
    }

    public bool ShowBeer {
      get {
        return m_bShowBeer;
      }
      set {
        m_bShowBeer = value;
      }
    }
    
    public string MusicName {
      get {
        return m_sMusicName;
      }
      set {
        m_sMusicName = value;
      }
    }

    public int MusicVolume {
      get {
        return m_iMusicVolume;
      }
      set {
        m_iMusicVolume = value;
      }
    }

    public bool ExitToMap {
      get {
        return m_bExitToMap;
      }
      set {
        m_bExitToMap = value;
      }
    }

    public bool ExitLocked {
      get {
        return m_bExitLocked;
      }
      set {
        m_bExitLocked = value;
      }
    }
    
    public bool PlayEntrySound {
      get {
        return m_bPlayEntrySound;
      }
      set {
        m_bPlayEntrySound = value;
      }
    }

    public List<CActor> ActorList {
      get {
        return m_pCActorList;
      }
      set {
        m_pCActorList = value;
      }
    }

    public List<CCommand> ScriptCommandList {
      get {
        return m_pCScriptCommandList;
      }
      set {
        m_pCScriptCommandList = value;
      }
    }

    public bool OnHover(Vector2 vecPosition) {
      CActor pCActor = null;
      CLevel pCLevel = CServiceLocator.GetLevel();
      // Actors drawn on top are tested first, so the visible one wins when actors overlap.
      var actors = from element in m_pCActorList
                   orderby element.DrawOrder descending, element.OID ascending
                   select element;  
      foreach(CActor element in actors) {
        // The circles are recomputed just before the hit test, so it uses the actor's current
        // placement. The angle is stored in degrees and converted to radians here.
        for (int j = 0; j < element.Image.CircleList.Count; ++j) {
          CCircle pCCircle = element.Image.CircleList[j];
          pCCircle.CalcTransformedPosition(element.Position + element.Offset, Mathf.PI/180 * element.Angle, element.Scale);
        }
        // A disabled actor under the point does not block the search; the next lower actor is
        // tried.
        if (element.Intersects(vecPosition, element.Scale) && element.Enabled) {
          pCActor = element;
          CConversation pCConversation = pCLevel.FindConversation(pCActor, false);
          if (pCConversation != null) {
            return true;
          }
          // Only the topmost enabled hit counts. If it has no conversation, the result is false
          // even when a lower actor has one.
          break;
        }
      }
      return false;
    }
    
    /// <summary>
    /// Uses the same ordering and hit test as OnHover, but returns the topmost enabled actor under
    /// the point, or null.
    /// </summary>
    public CActor OnClick(Vector2 vecPosition) {
      CActor pCActor = null;
      var actors = from element in m_pCActorList
                   orderby element.DrawOrder descending, element.OID ascending
                   select element;  
      foreach(CActor element in actors) {
        for (int j = 0; j < element.Image.CircleList.Count; ++j) {
          CCircle pCCircle = element.Image.CircleList[j];
          pCCircle.CalcTransformedPosition(element.Position + element.Offset, Mathf.PI/180 * element.Angle, element.Scale);
        }
        if (element.Intersects(vecPosition, element.Scale) && element.Enabled) {
          pCActor = element;
          break;
        }                
      }
      return pCActor;
    }
    
    /// <summary>
    /// Returns the first actor in list order with this OID, or null.
    /// </summary>
    public CActor FindActor(int iOID) {
      CActor pCActor = null;
      foreach(CActor element in m_pCActorList) {
        if (element.OID == iOID) {
          pCActor = element;
          break;
        }
      }
      return pCActor;
    }
    
    /// <summary>
    /// Exact, case-sensitive name match; returns the first in list order, or null.
    /// </summary>
    public CActor FindActor(string sText) {
      CActor pCActor = null;
      foreach(CActor element in m_pCActorList) {
        if (element.Name == sText) {
          pCActor = element;
          break;
        }
      }
      return pCActor;
    }
    
    /// <summary>
    /// Returns the actor with the smallest OID above iOID, whatever the list order; e.g. OIDs 3, 7,
    /// 5 with iOID 4 give 5. Returns null when none is larger. Among equal OIDs, the first in the
    /// list is kept.
    /// </summary>
    public CActor FindNextActor(int iOID) {
      CActor pCNextActor = null;
      foreach(CActor element in m_pCActorList) {
        if (element.OID > iOID) {
          if (pCNextActor == null || element.OID < pCNextActor.OID) {
            pCNextActor = element;
          }
        }
      }
      return pCNextActor;
    }
    
    /// <summary>
    /// Mirror of FindNextActor: returns the actor with the largest OID below iOID, or null.
    /// </summary>
    public CActor FindPreviousActor(int iOID) {
      CActor pCPrevActor = null;
      foreach(CActor element in m_pCActorList) {
        if (element.OID < iOID) {
          if(pCPrevActor == null || element.OID > pCPrevActor.OID) {
            pCPrevActor = element;
          }
        }
      }
      return pCPrevActor;
    }
  }
}
