/*
 * Tracks a truck that Reset places hidden and still at (1114, 600), and that Update moves 3 units
 * left per call.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Domain {
  using UnityEngine;

  public class CTruck {

    // declarations
    private float m_fVelocity;
    private bool m_bVisible;
    private Vector2 m_vecPosition = new Vector2();
    
    public CTruck() {
    }

    /// <summary>
    /// Initialization is just a Reset.
    /// </summary>
    public void Initialize() {
      Reset();
    }
    
    /// <summary>
    /// Can be called again to return the truck to its starting pose.
    /// </summary>
    public void Reset() {
      m_vecPosition.x = 1114;
      m_vecPosition.y = 600;
      m_fVelocity = 0f;
      m_bVisible = false;
    }

    public Vector2 Position {
      get {
        return m_vecPosition;
      }
      set {
        m_vecPosition = value;
      }
    }

    public bool Visible {
      get {
        return m_bVisible;
      }
      set {
        m_bVisible = value;
      }
    }

    public float Velocity {
      get {
        return m_fVelocity;
      }
      set {
        m_fVelocity = value;
      }
    }
    
    public void Update() {
      m_vecPosition.x -= 3f;
    }

  }
}
