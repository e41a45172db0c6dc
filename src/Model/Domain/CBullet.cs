/*
 * Moves a bullet in a straight line from (640, 360) to a target over a fixed number of Update
 * calls, while shrinking its scale toward zero, then marks it dead. Initialize must run before
 * Update because it sets the starting scale to 1; without it the scale starts at 0, and the first
 * Update marks the bullet dead.
 */
using System;
using System.Linq;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using System.Xml.XPath;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	/// <summary>
	/// This class stores the bullet values. 
	/// </summary>
	public class CBullet
	{
		private float m_fVelocity;
		private float m_fScale;
		private float m_fNumberOfIntervals;
		private Vector2 m_vecPosition = new Vector2();
		private Vector2 m_vecMovementAdjustment;
		private bool m_bVisible = false;
		private bool m_bIsDead = false;
		
		public CBullet(Vector2 vecTarget)
		{
			m_vecPosition.x = 640;
			m_vecPosition.y = 360;

			float fDeltaY = Math.Abs(720 - vecTarget.y);

			// The step count grows with the target's distance from y 720 and is clamped to the
			// range 20 to 50. Target y 0 gives 720 / 360 * 15 = 30 steps; target y 600 gives 5,
			// which is raised to 20.
			m_fNumberOfIntervals = (fDeltaY / 360) * 15;

			m_fNumberOfIntervals = Math.Max(m_fNumberOfIntervals, 20);
			m_fNumberOfIntervals = Math.Min(m_fNumberOfIntervals, 50);
				
			m_vecMovementAdjustment.x = (vecTarget.x - m_vecPosition.x) / m_fNumberOfIntervals;
			m_vecMovementAdjustment.y = (vecTarget.y - m_vecPosition.y) / m_fNumberOfIntervals;
		}
		
		public void Initialize()
		{
			m_fScale = 1;
			m_fVelocity = 0;
			m_bVisible = false;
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
			m_vecPosition += m_vecMovementAdjustment;
			// Shrinking by 1/N each step ties the scale to the path, so the scale nears zero as
			// the bullet reaches the target. The first step that takes it below zero clamps it to
			// zero and sets IsDead.
			m_fScale -= 1.0f / m_fNumberOfIntervals;
			
			if(m_fScale < 0)
			{
				m_fScale = 0;
				m_bIsDead = true;
			}
			
		}
	}
}
