using UnityEngine;
using VELRALIX.TrailerParkKingEp2;
using VELRALIX.TrailerParkKingEp2.Controller;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	// The LockAI Component
	public class LockAI : MonoBehaviour
	{
		// Member variables

		public int m_iLocationID = 0;

		/// <summary>
		/// Stays null until Start runs; FixedUpdate checks for null before touching it.
		/// </summary>
		private tk2dSprite m_pLockSprite = null;
		
		private DirectionType m_DirectionEnum = DirectionType.Right;
		private float m_fPaddleLockAngle = 0f;

		private void Start ()
		{
			// Get the current sprite
			m_pLockSprite = this.GetComponent<tk2dSprite>();
		}

		private void FixedUpdate ()
		{
			// Get the current level
			CLevel pLevel = CServiceLocator.GetLevel();
			
			if (pLevel != null && m_pLockSprite != null)
			{
				// Starts at the origin; z is overwritten below with the sprite's own depth, so
				// only x and y come from the location.
				Vector3 pPosition = Vector2.zero;
				
				// Only the first map is searched, so a location ID that belongs to any other map
				// never shows a lock.
				CLocation LocalLocation = pLevel.MapList[0].FindLocationByOID(m_iLocationID);
				if (LocalLocation != null && LocalLocation.Locked > 0)
				{
					// Copy the X Coordinate over
					pPosition.x = LocalLocation.Position.x;

					// Set the Y Coordinate to the Flip Y (the level uses UpperLeft to
					// determine Y, while Unity uses LowerLeft.  A conversion is necessary
					// to keep the right position)
					pPosition.y = 360f - LocalLocation.Position.y + 50f;

					// Keep the Z Position
					pPosition.z = m_pLockSprite.transform.localPosition.z;

					// Update the position
					m_pLockSprite.transform.localPosition = pPosition;

					// For the locked sprite, simulate shaking for that "Angry look"
					// Throttle
					if (m_DirectionEnum == DirectionType.Right)
					{
						// One degree per physics step; at Unity's default fixed step of 0.02 s a
						// full sweep from -45 to 45 takes 90 steps, about 1.8 s.
						m_fPaddleLockAngle += 1.0f;
	
						// The turn happens once the angle reaches 45, so the swing spans -45 to 45
						// degrees inclusive.
						if (m_fPaddleLockAngle >= 45.0f)
						{
							m_DirectionEnum = DirectionType.Left;
						}
					}
					else if (m_DirectionEnum == DirectionType.Left)
					{
						m_fPaddleLockAngle -= 1.0f;
	
						if (m_fPaddleLockAngle <= -45.0f)
						{
							m_DirectionEnum = DirectionType.Right;
						}
					}
					
					// Set the Angle
					m_pLockSprite.transform.eulerAngles = new Vector3(0.0f, 0.0f, m_fPaddleLockAngle);
					
					// Turn on the lock sprite
					m_pLockSprite.renderer.enabled = true;
				}
				else
				{
					// The location was not found or is unlocked, so the lock is hidden.
					m_pLockSprite.renderer.enabled = false;
				}
			}
			else if (m_pLockSprite != null)
			{
				// No level is loaded, so the lock stays hidden rather than showing at a stale
				// spot.
				m_pLockSprite.renderer.enabled = false;
			}
		}
	}
}
