/*
 * Tracks one beer sprite attached to a robot: its image, offset, scale, visibility and a
 * five-frame animation. Initialize must link the robot before GetPosition is called, because
 * GetPosition places the beer at the robot's position plus the offset scaled by the robot's scale.
 * Intersects hides the beer on its first hit. Update advances the animation frame based on
 * accumulated frame time.
 */
using System;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using System.Xml.XPath;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the beer values for a robot. 
    /// </summary>
    public class CBeer
    {
		private CRobot m_pCRobot;
		private float m_fVelocity;
		private bool m_bIsDead = false;
		
		private CImage m_pCImage;
		private Vector2 m_vecOffset = new Vector2();
		private float m_fScale = 0.5f;
		private int m_iFrame = 1;
		private bool m_bVisible = true;
		private TimeSpan m_pElapsedTime = TimeSpan.Zero;
        
        public CBeer(CImage pCImage, Vector2 vecOffset)
        {
			m_pCImage = pCImage;
			m_vecOffset = vecOffset;
			m_iFrame = 1;
			m_fVelocity = 0;
        }

		public void Initialize(CRobot pCRobot)
		{
			m_pCRobot = pCRobot;
		}

		public bool Intersects(Vector2 vecPosition)
		{
			
			if(m_pCImage != null && m_bVisible)
			{
				foreach (CCircle pCCircle in m_pCImage.CircleList)
				{
					// A hit also sets Visible to false, so one beer reports a single hit until it
					// is made visible again. The radius is scaled by m_fScale and truncated: 30 *
					// 0.5 gives 15.
					if(CVectorUtility.BoundingCircle(pCCircle.GetTransformedPosition(), (int)(pCCircle.GetRadius() * m_fScale), vecPosition, 1))
					{
						m_bVisible = false;
						return true;
					}
				}
			}

			return false;
		}
		
		public int GetFrame()
		{
			return m_iFrame;
		}
		
		public Vector2 GetPosition()
		{
			return CVectorUtility.CalculateAdjustedPosition(m_pCRobot.Position, 0, m_vecOffset * m_pCRobot.Scale);
		}

		public Vector2 Offset
		{
			get
			{
				return m_vecOffset;
			}
			set
			{
				m_vecOffset = value;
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
		
		public bool IsDead
		{
			get
			{
				return m_bIsDead;
			}
			set
			{
				m_bIsDead = value;
			}
		}


		public float Velocity
		{
			get
			{
				return m_fVelocity;
			}
			set
			{
				m_fVelocity = value;
			}
		}

		public float Scale
		{
			get
			{
				return m_fScale;
			}
			set
			{
				m_fScale = value;
			}
		}

		public void Update()
		{
			m_pElapsedTime += TimeSpan.FromSeconds(Time.deltaTime);

			// Frames run 1 to 5 and then wrap. Elapsed time is reset to zero instead of carrying
			// the excess, so at 16 ms per frame the seventh frame (112 ms) advances the animation.
			if(m_pElapsedTime > TimeSpan.FromMilliseconds(100))
			{
				m_iFrame++;
				if(m_iFrame > 5)
				{
					m_iFrame = 1;
				}

				m_pElapsedTime = TimeSpan.Zero;
			}
		}


    }
}
