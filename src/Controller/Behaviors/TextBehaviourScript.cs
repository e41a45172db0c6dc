using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;


namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
    public class TextBehaviourScript : MonoBehaviour
    {
        private tk2dTextMesh textMesh;
        private bool mouseOver;


        private void Start()
        {
            textMesh = GetComponent<tk2dTextMesh>();
        }


        private void OnMouseEnter()
        {
            Debug.Log(gameObject.name + " OnMouseEnter");
            mouseOver = true;

            // This code gets called EVEN if gameObject.intVisible = false
            textMesh.color = Color.green;
            // A tk2d text mesh only rebuilds on Commit, so without it the colour change would not
            // show.
            textMesh.Commit();
        }


        private void OnMouseExit()
        {
            Debug.Log(gameObject.name + " OnMouseExit");
            mouseOver = false;

            textMesh.color = Color.white;
            textMesh.Commit();
        }


        private void Update()
        {
            // This section only executes on left-mouse clicks, not on touches at this time
            if (mouseOver && Input.GetMouseButtonDown(0) == true)
            {
                // Fires once as the left button goes down over this text.
                CGameManager.GetStateManager().SetState(typeof(CMapState));
            }
        }
    }
}
