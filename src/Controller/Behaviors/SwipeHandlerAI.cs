using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	/// <summary>
	/// Base of the screens that take taps and swipes. A touch that ends near where it began sends
	/// OnTouchUp; a longer one sends OnSwipeLeft, OnSwipeRight, OnSwipeUp or OnSwipeDown by the
	/// axis it moved furthest along. The subclass receives them as messages.
	/// </summary>
	public class SwipeHandlerAI : MonoBehaviour
	{
		// Shortest move, in screen pixels, that counts as a swipe rather than a tap
		private const float m_fMinSwipeDistance = 50.0f;

		private Vector2 m_vecTouchStart = Vector2.zero;

		public virtual void Update()
		{
			foreach (Touch pTouch in Input.touches)
			{
				if (pTouch.phase == TouchPhase.Began)
				{
					m_vecTouchStart = pTouch.position;
				}
				else if (pTouch.phase == TouchPhase.Ended)
				{
					Vector2 vecMove = pTouch.position - m_vecTouchStart;

					if (vecMove.magnitude < m_fMinSwipeDistance)
					{
						SendMessage("OnTouchUp", SendMessageOptions.DontRequireReceiver);
					}
					else if (Mathf.Abs(vecMove.x) >= Mathf.Abs(vecMove.y))
					{
						SendMessage(vecMove.x > 0 ? "OnSwipeRight" : "OnSwipeLeft", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						SendMessage(vecMove.y > 0 ? "OnSwipeUp" : "OnSwipeDown", SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
}
