/*
 * Makes a hamster ball follow a player along the x axis. While movement is unlocked and the player
 * is more than 200 units away, the ball rolls 2 units per Update toward the player's x, turns its
 * rotation and cycles a four-frame animation; otherwise it lets the animation settle. Elapsed time
 * accumulates on every call.
 */
using System;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using System.Xml.XPath;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	/// <summary>
	/// This class stores the hamster values for a hamster ball. 
	/// </summary>
	public class CHamsterBall
	{
		private int m_iOID;
		private CPlayer m_pCPlayer;
		private Vector2 m_vecPosition;
		private DirectionType m_enumDirection = DirectionType.Right;
		private int m_iFrame = 0;
		private float m_fRotation;
		private bool m_bFootstepSound = false;
		private bool m_bLadderSound = false;
		private bool m_bVisible = false;
		/// <summary>
		/// Starts locked, so Update only accumulates time until a caller unlocks it.
		/// </summary>
		private bool m_bIsMovementLocked = true;
		
		private TimeSpan m_pElapsedTime = TimeSpan.Zero;
		
		public CHamsterBall(CPlayer pCPlayer)
		{
			m_pCPlayer = pCPlayer;
			// Animation frames run 1 to 4, so the field default of 0 is replaced here.
			m_iFrame = 1;
		}
		
		public void Initialize()
		{
		}

		public int OID
		{
			get
			{
				return m_iOID;
			}
			set
			{
				m_iOID = value;
			}
		}

		public bool IsMovementLocked
		{
			get
			{
				return m_bIsMovementLocked;
			}
			set
			{
				m_bIsMovementLocked = value;
			}
		}

		public CPlayer Player
		{
			get
			{
				return m_pCPlayer;
			}
			set
			{
				m_pCPlayer = value;
			}
		}

		public Vector2 Position
		{
			get
			{
				return m_vecPosition;
			}
			set
			{
				m_vecPosition = value;
			}
		}

		public bool Visible
		{
			get
			{
				return m_bVisible;
			}
			set
			{
				m_bVisible = value;
			}
		}
		
		public float Rotation
		{
			get
			{
				return m_fRotation;
			}
			set
			{
				m_fRotation = value;
			}
		}

		public DirectionType GetDirection()
		{
			return m_enumDirection;
		}
		
		public int GetAnimationFrame()
		{
			return m_iFrame;
		}
		
		public bool GetFootstepSound()
		{
			return m_bFootstepSound;
		}

		public bool GetLadderSound()
		{
			return m_bLadderSound;
		}
		
		public void Update()
		{
			m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);
			
			if(m_bIsMovementLocked == false)
			{
					
				// Sound flags are cleared on each unlocked Update, so a raised footstep flag lasts
				// one call; while locked, they keep their last value.
				m_bFootstepSound = false;
				m_bLadderSound = false;
				
				float fDistance = (float)CVectorUtility.CalculateDistance(m_pCPlayer.GetPosition(), m_vecPosition);
				// Distance is measured in 2D, but movement happens only along x. With matching x
				// and a vertical gap over 200, the ball stays where it is and takes the settle
				// branch.
				if(fDistance > 200.0f)
				{
					if((m_vecPosition.x - m_pCPlayer.GetPosition().x) != 0)
					{
						if(m_pElapsedTime > TimeSpan.FromMilliseconds(100))
						{
							if(m_iFrame == 1 || m_iFrame == 3)
							{
								m_bFootstepSound = true;
							}
							
							m_iFrame++;
							if(m_iFrame>4)
							{
								m_iFrame = 1;
							}
							
							m_pElapsedTime = TimeSpan.Zero;
						}
						// Steps 2 units and clamps to the player's x so it never overshoots:
						// moving from x 99 toward 100 lands on 100, not 101. Moving right turns
						// the rotation down by 1, wrapping from 0 to 360; moving left turns it up,
						// wrapping from 360 to 0.
						if(m_vecPosition.x < m_pCPlayer.GetPosition().x)
						{
							m_vecPosition.x +=2;
							if(m_vecPosition.x > m_pCPlayer.GetPosition().x)
							{
								m_vecPosition.x = m_pCPlayer.GetPosition().x;
							}
							m_fRotation -= 1;
							if(m_fRotation <= 0)
							{
								m_fRotation = 360;
							}
						}
						else
						{
							m_vecPosition.x -= 2;
							if(m_vecPosition.x < m_pCPlayer.GetPosition().x)
							{
								m_vecPosition.x = m_pCPlayer.GetPosition().x;
							}
							
							m_fRotation += 1;
							if(m_fRotation >= 360)
							{
								m_fRotation = 0;
							}
						}
					}
					else
					{
					
						// Settle: the ball stays on frame 1 or 3; otherwise it advances one frame
						// after 100 ms. Frame 2 therefore stops on 3, and frame 4 wraps to 1.
						if(m_iFrame == 1 || m_iFrame == 3)
						{
						}
						else if(m_pElapsedTime > TimeSpan.FromMilliseconds(100))
						{
							m_iFrame++;
							if(m_iFrame>4)
							{
								m_iFrame = 1;
							}
							
							m_pElapsedTime = TimeSpan.Zero;
						}
					}
				}
				else
				{
					if(m_iFrame == 1 || m_iFrame == 3)
					{
					}
					else if(m_pElapsedTime > TimeSpan.FromMilliseconds(100))
					{
						m_iFrame++;
						if(m_iFrame>4)
						{
							m_iFrame = 1;
						}
						
						m_pElapsedTime = TimeSpan.Zero;
					}
				}
}
			
		}
    }
}
