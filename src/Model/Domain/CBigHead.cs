/*
 * Holds a big head's position, horizontal velocity and visibility. Reset, which Initialize also
 * runs, puts it at (640, 760), stopped and hidden.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using System.Xml.XPath;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	/// <summary>
	/// This class stores the position and movement values for a big head. 
	/// </summary>
	public class CBigHead
	{
		private Vector2 m_vecPosition = new Vector2();
		private float m_fVelocityX;
		private bool m_bVisible = false;
		
		public CBigHead()
		{

		}
		
		public void Initialize()
		{
			Reset();
		}

		public void Reset()
		{
			m_vecPosition.x = 640;
			m_vecPosition.y = 760;
			m_fVelocityX = 0;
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
		
		public float VelocityX
		{
			get
			{
				return m_fVelocityX;
			}
			set
			{
				m_fVelocityX = value;
			}
		}

		public void Update()
		{
			// Moves by VelocityX per call rather than per second, so speed depends on how often
			// Update is called. Vector2 is a struct, so this changes the field in place.
			m_vecPosition.x += m_fVelocityX;
		}
	}
}
