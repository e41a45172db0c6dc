using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors {
  /// <summary>
  /// Shows the truck at the player's truck position and hides it when the player hides it or no
  /// level or player is found.
  /// </summary>
  public class TrucksTruckAI : MonoBehaviour {
    // Data Members
    private tk2dSprite    m_pTruckSprite    = null;

    /// <summary>
    ///  Start is called by Unity for initialization
    /// </summary>
    private void Start() {
      // Find the avatars
      m_pTruckSprite = GetComponent<tk2dSprite>();
    }


    /// <summary>
    ///  Update is called by Unity to update the graphics and apply any data to the
    ///  View.
    /// </summary>
    private void Update() {
      CLevel pCLevel = CServiceLocator.GetLevel();
      if ((pCLevel != null) && (pCLevel.GetPlayer() != null) &&
           (m_pTruckSprite != null)) {
        // Widening a Vector2 gives z = 0, and z is overwritten below when the truck is visible.
        Vector3 vecPosition = Vector2.zero;

        // Update the avatar's image
        if (pCLevel.GetPlayer().IsTruckVisible) {
          vecPosition.x = pCLevel.GetPlayer().TruckPosition.x;
          // Flips the model's downward y into the view's space, with 360 as the top edge and no
          // height offset.
          vecPosition.y = 360.0f - pCLevel.GetPlayer().TruckPosition.y;
          vecPosition.z = m_pTruckSprite.transform.localPosition.z;

          m_pTruckSprite.transform.localPosition = vecPosition;
          m_pTruckSprite.renderer.enabled = true;
        } else {
          m_pTruckSprite.renderer.enabled = false;
        }
      }
      // if the model is removed
      else if (m_pTruckSprite != null) {
        // Hides the truck while no level or player is available, so a stale image does not stay on
        // screen.
        m_pTruckSprite.renderer.enabled = false;
      }
    }
  }
}
