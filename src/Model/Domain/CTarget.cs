/*
 * Represents a moving target built from an image. It copies the image's identity, sprite sheet and
 * circle list, drifts by a fixed movement vector on every Update and fades once marked dead. The
 * keg and plain constructors draw a random unit direction, while the other takes movement and
 * scale as given. Intersects hit-tests a point against the image's circles.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Domain {
  using UnityEngine;
  using Services;
  using Enumerations;
  using System.Collections.Generic;
  
  public class CTarget {

    // declarations
    private int m_iOID;
    private string m_sName;
    private string m_sFileName;
    private CImage m_pCImage;
    private bool m_bIsDead;
    private float m_fScale = 1;
    private float m_fAlpha = 1;
    private KegColorEmum m_pKegColorEmum;
    private int m_iQuantity;
    public SpriteSheetEnum m_pSpriteSheetEnum;
    private List<CCircle> m_pCCircleList = new List<CCircle>();
    private Vector2 m_vecPosition = new Vector2();
    private Vector2 m_vecMovement = new Vector2();

    public CTarget(CImage pCImage, Vector2 vecPosition, KegColorEmum pKegColorEmum, int iQuantity) {
      m_pKegColorEmum = pKegColorEmum;
      m_iQuantity = iQuantity;

      m_iOID = pCImage.OID;
      m_sName = pCImage.Name;
      m_sFileName = pCImage.FileName;
      m_pSpriteSheetEnum = pCImage.SpriteSheet;
      // This is the image's own list, not a copy, so changes made through CircleList also show
      // through Image.CircleList.
      m_pCCircleList = pCImage.CircleList;
      m_pCImage = pCImage;
      // Draws a random direction in the square from -1 to 1, then scales it to length 1 so the
      // speed is one unit per Update in any direction. An all-zero draw is left as is, which gives
      // a target that does not move.
      m_vecMovement.x = CRandonUtility.RandomBetween(-1,1);
      m_vecMovement.y = CRandonUtility.RandomBetween(-1,1);
      if(m_vecMovement.magnitude > 0) {
        m_vecMovement.Normalize();
      }
      m_vecPosition = vecPosition;
    }

    /// <summary>
    /// Uses the caller's movement unchanged, so its length is the speed per Update, and applies the
    /// uniform scale to hit radii. Keg color and quantity keep their defaults.
    /// </summary>
    public CTarget(CImage pCImage, Vector2 vecPosition, Vector2 vecMovement, float fUniformTargetWidth, float fUniformTargetHeight, float fUniformTargetScale) {
      m_iOID = pCImage.OID;
      m_sName = pCImage.Name;
      m_sFileName = pCImage.FileName;
      m_pSpriteSheetEnum = pCImage.SpriteSheet;
      m_pCCircleList = pCImage.CircleList;
      m_pCImage = pCImage;
      m_vecMovement = vecMovement;
      m_fScale = fUniformTargetScale;
      m_vecPosition = vecPosition;
    }

    public CTarget(CImage pCImage, Vector2 vecPosition) {
      m_iOID = pCImage.OID;
      m_sName = pCImage.Name;
      m_sFileName = pCImage.FileName;
      m_pSpriteSheetEnum = pCImage.SpriteSheet;
      m_pCCircleList = pCImage.CircleList;
      m_pCImage = pCImage;
      m_vecMovement.x = CRandonUtility.RandomBetween(-1,1);
      m_vecMovement.y = CRandonUtility.RandomBetween(-1,1);
      if(m_vecMovement.magnitude > 0) {
        m_vecMovement.Normalize();
      }
      m_vecPosition = vecPosition;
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

    public string FileName {
      get {
        return m_sFileName;
      }
      set {
        m_sFileName = value;
      }
    }

    public SpriteSheetEnum SpriteSheet {
      get {
        return m_pSpriteSheetEnum;
      }
      set {
        m_pSpriteSheetEnum = value;
      }
    }
    
    public List<CCircle> CircleList {
      get {
        return m_pCCircleList;
      }
      set {
        m_pCCircleList = value;
      }
    }

    public Vector2 Position {
      get {
        return m_vecPosition;
      }
      set {
        m_vecPosition = value;
      }
    }
    
    public CImage Image {
      get {
        return m_pCImage;
      }
      set {
        m_pCImage = value;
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

    public int Quantity {
      get {
        return m_iQuantity;
      }
      set {
        m_iQuantity = value;
      }
    }

    public KegColorEmum KegColorEmum {
      get {
        return m_pKegColorEmum;
      }
      set {
        m_pKegColorEmum = value;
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

    public float Alpha {
      get {
        return m_fAlpha;
      }
      set {
        m_fAlpha = value;
      }
    }
    
    public bool Intersects(Vector2 vecPosition) {
      if (m_pCImage != null) {
        for(int i = 0; i < m_pCImage.CircleList.Count; ++i) {
          CCircle pCCircle = (CCircle)m_pCImage.CircleList[i];
          // Radii are scaled by Scale and truncated, and the circles' stored transformed positions
          // are used as the centres.
          if (CVectorUtility.BoundingCircle(pCCircle.GetTransformedPosition(), (int)(pCCircle.GetRadius() * m_fScale), vecPosition, 1)) {
            return true;
          }   
        }
      }
      return false;
    }

    public void Update() {
      // Movement is applied to dead targets too, so they keep drifting while they fade.
      m_vecPosition += m_vecMovement;
      if (m_bIsDead) {
        // Alpha falls by 1/15 per call, reaching 0 from 1 after 15 calls.
        m_fAlpha -= 0.066666667f; // 1/15
      }
    }

  }
}
