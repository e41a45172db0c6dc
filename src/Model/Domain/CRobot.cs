/*
 * Models a moving robot that may carry a beer. Each Update shifts it by its velocity, updates the
 * beer and steps a five-frame animation whose direction follows the sign of the velocity.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Domain {
  using UnityEngine;
  using Services;
  using System;

  public class CRobot {

    // declarations
    private float m_fVelocity;
    private bool m_bIsDead;
    private bool m_bVisible = true;
    private float m_fScale = 0.5f;
    private int m_iFrame = 1;
    private CImage m_pCImage;
    private CBeer m_pCBeer;
    private Vector2 m_vecPosition = new Vector2();
    private TimeSpan m_pElapsedTime = TimeSpan.Zero;

    public CRobot(CImage pCImage, Vector2 vecPosition, float fVelocity, CBeer pCBeer) {
      m_iFrame = 1;
      m_fVelocity = fVelocity;
      // Robots start hidden, even though the field initializer sets them visible.
      m_bVisible = false;
      m_vecPosition = vecPosition;
      m_pCImage = pCImage;
      m_pCBeer = pCBeer;
    }

    /// <summary>
    /// Hands the beer a reference to this robot. This is skipped when the robot has no beer.
    /// </summary>
    public void Initialize() {      
      if (m_pCBeer != null) {
        m_pCBeer.Initialize(this);
      }
    }

    /// <summary>
    /// Tests the point, as a radius-1 circle, against the image's circles at their stored
    /// transformed positions. Each radius is scaled by Scale and truncated to whole units; e.g. a
    /// radius of 30 at the default 0.5 scale gives 15.
    /// </summary>
    public bool Intersects(Vector2 vecPosition) {
      if (m_pCImage != null) {
        for(int i = 0; i < m_pCImage.CircleList.Count; ++i) {
          CCircle pCCircle = (CCircle)m_pCImage.CircleList[i];
          if (CVectorUtility.BoundingCircle(pCCircle.GetTransformedPosition(), (int)(pCCircle.GetRadius() * m_fScale), vecPosition, 1)) {
            return true;
          }   
        }
      }
      return false;
    }
    
    public int GetFrame() {
      return m_iFrame;
    }

    public CBeer GetBeer() {
      return m_pCBeer;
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

    public bool IsDead {
      get {
        return m_bIsDead;
      }
      set {
        m_bIsDead = value;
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

    public float Scale {
      get {
        return m_fScale;
      }
      set {
        m_fScale = value;
      }
    }
    
    public void Update() {
      // Velocity is applied once per call, not per second.
      m_vecPosition.x += m_fVelocity;
      if (m_pCBeer != null) {
        m_pCBeer.Update();
      } 
      m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
      if (m_pElapsedTime > TimeSpan.FromMilliseconds(100)) {
        // Positive velocity plays frames 1 to 5 forward. Zero or negative velocity plays them
        // backward, wrapping from 1 to 5.
        if (m_fVelocity > 0) {
          m_iFrame++;
          if (m_iFrame > 5) {
            m_iFrame = 1;
          }
        }
        else {
          m_iFrame--;
          if(m_iFrame < 1) {
           m_iFrame = 5;
          }
        }
        m_pElapsedTime = TimeSpan.Zero;
      }
    }
  }
}
