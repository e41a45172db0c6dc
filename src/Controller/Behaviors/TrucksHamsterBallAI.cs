using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors {
  /// <summary>
  /// TrucksHamsterBallAI is used to control the Truck's Hamster Ball
  /// </summary>
  public class TrucksHamsterBallAI : MonoBehaviour {
    // Data members
    private CHamsterBall  m_pCHamsterBall       = null;
    /// <summary>
    /// Same object as this component's transform; it is both the view root and the part that moves.
    /// </summary>
    private Transform     m_pHamsterBallView    = null;
    private tk2dSprite    m_pOuterForeground    = null;
    private tk2dSprite    m_pTruckAvatar        = null;
    private Vector3       m_vecPosition;
    private Vector3       m_vecScale;
    /// <summary>
    /// Half of the largest half-height among the child sprites, which lifts the ball so its base
    /// sits on the model's position.
    /// </summary>
    private float         m_fMaxHeight;

    private CPlayer       m_pCPlayer            = null;

    /// <summary>
    ///  Start is called by Unity for initialization
    /// </summary>
    private void Start() {
      m_pHamsterBallView = GetComponent<Transform>();
      m_pCPlayer = CServiceLocator.GetLevel().GetPlayer();
      m_fMaxHeight = 0;

      // get the maximum height of any sprite in the ball
      foreach (tk2dSprite pChildSprite in m_pHamsterBallView.GetComponentsInChildren(typeof(tk2dSprite))) {
        // extents is already half the height, so this adds a quarter of the tallest sprite's full
        // height.
        if (pChildSprite.GetBounds().extents.y * 0.5f > m_fMaxHeight) {
          m_fMaxHeight = pChildSprite.GetBounds().extents.y * 0.5f;
        }

        // The child sprites are matched by object name, so renaming them leaves these fields null
        // and Update fails.
        if (pChildSprite.name == "HamsterBall-Outer.Foreground") {
          m_pOuterForeground = pChildSprite;
        }

        if (pChildSprite.name == "TruckAvatar") {
          m_pTruckAvatar = pChildSprite;
        }
      }

      // initialize the vectors
      m_vecPosition = Vector2.zero;
      // The Vector2 values are widened to Vector3, so z starts at 0 for position and scale alike.
      m_vecScale    = Vector2.one;
    }


    /// <summary>
    ///   Sets the Model
    /// </summary>
    /// <param name="pCHamsterBall">CHamsterBall</param>
    public void SetHamsterBall( CHamsterBall pCHamsterBall) {
      // Update does nothing until a model is set.
      m_pCHamsterBall = pCHamsterBall;
    }


    /// <summary>
    ///  Update is called by Unity to update the graphics and apply any data to the
    ///  View.
    /// </summary>
    private void Update() {
      // verify the model and the View.
      if ( (m_pCHamsterBall != null) && (m_pHamsterBallView != null) ) {

        // is the hamster ball visible
        if (m_pCHamsterBall.Visible) {
          m_vecPosition.x = m_pCHamsterBall.Position.x;
          // The model's y grows downward from a top of 360; this flips it into the view's upward y
          // and lifts it by m_fMaxHeight.
          m_vecPosition.y = 360.0f - m_pCHamsterBall.Position.y + m_fMaxHeight;
          // Keeps the current z so the draw order does not change.
          m_vecPosition.z = m_pHamsterBallView.transform.localPosition.z;

          // assign the position of the hamster ball to the view
          m_pHamsterBallView.transform.localPosition = m_vecPosition;

          // reset the scale
          m_vecScale.x  = 1;
          // The scale is forced back to 1 every frame, which undoes any scaling applied elsewhere.
          m_vecScale.y  = 1;
          m_vecScale.z  = 1;

          // apply the scale
          m_pHamsterBallView.transform.localScale = m_vecScale;

          // update the animation
          m_pTruckAvatar.spriteId = m_pTruckAvatar.GetSpriteIdByName("Avatar-TruckInBallRight-0" + 
            m_pCHamsterBall.GetAnimationFrame().ToString());

          // all of the subcomponents
          foreach (tk2dSprite pChildSprite in m_pHamsterBallView.GetComponentsInChildren(typeof(tk2dSprite))) {
            // Turned back on every visible frame because the hidden branch turns off every child
            // sprite.
            pChildSprite.renderer.enabled = true;
          }

          // which way is the ball rolling - flip the truck around based on this
          if (m_pCHamsterBall.Position.x <= m_pCPlayer.GetPosition().x) {
            // A ball at or left of the player leaves the truck unflipped; one to the right is
            // flipped.
            m_pTruckAvatar.FlipX = false;
          } else {
            m_pTruckAvatar.FlipX = true;
          }

          // update the rotation of the outerballl
          m_pOuterForeground.transform.eulerAngles = new Vector3(0, 0, m_pCHamsterBall.Rotation);
        } else {
          foreach (tk2dSprite pChildSprite in m_pHamsterBallView.GetComponentsInChildren(typeof(tk2dSprite))) {
            pChildSprite.renderer.enabled = false;
          }
        }
      }
    }
  }
}
