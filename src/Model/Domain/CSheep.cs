/*
 * Holds the sheep the player rides. Initialize places it hidden at (530, 290) on frame 1. Each
 * Update moves it 3 units right and steps an eight-frame cycle every 75 ms.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Domain {
  using UnityEngine;
  using System;

  public class CSheep {

    // declarations
    private float m_fVelocity;
    private bool m_bVisible;
    private int m_iFrame;
    private Vector2 m_vecPosition = new Vector2();
    private TimeSpan m_pElapsedTime = TimeSpan.Zero;

    public CSheep() {
    }

    public void Initialize() {
      m_vecPosition.x = 530;
      m_vecPosition.y = 290;
      m_iFrame = 1;
      m_fVelocity = 0f;
      m_bVisible = false;
      m_pElapsedTime = TimeSpan.Zero;
    }

    public int GetFrame() {
      return m_iFrame;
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
      m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);   
      
      // Moves a fixed 3 units per call, so its speed depends on how often Update runs.
      m_vecPosition.x += 3;    
      
      // Frames run from 1 to 8, then wrap back to 1.
      if (m_pElapsedTime > TimeSpan.FromMilliseconds(75)) {
        m_iFrame++;
        if(m_iFrame > 8) {
          m_iFrame = 1;
        }
        m_pElapsedTime = TimeSpan.Zero;
      }
    }
  }
}
