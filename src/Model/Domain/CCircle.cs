/*
 * Describes one collision circle as an offset and a radius relative to its owner. It also caches a
 * transformed world position, computed from an owner position, an angle and an optional scale. Hit
 * tests elsewhere read only the cached value, so CalcTransformedPosition must be called again
 * after the owner moves.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Xml;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the definition values for a circle. 
    /// </summary>
    public class CCircle
    {
		private Vector2 m_vecPosition;
		private int m_iRadius;
		/// <summary>
		/// Holds Vector2.one until the first CalcTransformedPosition call.
		/// </summary>
		private Vector2 m_vecTransformedPosition = Vector2.one;

		public CCircle(int iX, int iY, int iRadius)
		{
			m_vecPosition.x = iX;
			m_vecPosition.y = iY;

			m_iRadius = iRadius;
		}

        public CCircle()
        {

        }

		/// <summary>
		/// Copies only the offset and radius; the clone's transformed position starts at
		/// Vector2.one until it is recalculated.
		/// </summary>
		public CCircle Clone()
		{
			CCircle pCCircle = new CCircle();
			
			pCCircle.Position = new Vector2(m_vecPosition.x, m_vecPosition.y);
			pCCircle.Radius = m_iRadius;
			
			return pCCircle;
		}
		
		public static CCircle Create(CCircleXml pCCircleXml)
		{
			CCircle pCCircle = new CCircle();
			
			pCCircle.Position = pCCircleXml.GetPosition();
			pCCircle.Radius = pCCircleXml.GetRadius();
			
			return pCCircle;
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
		
		public int Radius
		{
			get
			{
				return m_iRadius;
			}
			set
			{
				m_iRadius = value;
			}
		}

		public int GetRadius()
		{
			return m_iRadius;
		}

		public void CalcTransformedPosition(Vector2 vecPosition, float fAngle)
		{
			//transform to top right so we can use rotation!
			m_vecTransformedPosition = CVectorUtility.CalculateAdjustedPosition(vecPosition, fAngle, new Vector2(m_vecPosition.x, -m_vecPosition.y));
				
		}

		/// <summary>
		/// Same as the unscaled overload, except the y-flipped offset is multiplied by fScale
		/// before rotation: offset (10, 20) at scale 2 becomes (20, -40).
		/// </summary>
		public void CalcTransformedPosition(Vector2 vecPosition, float fAngle, float fScale)
		{
			//transform to top right so we can use rotation!
			m_vecTransformedPosition = CVectorUtility.CalculateAdjustedPosition(vecPosition, fAngle, new Vector2(m_vecPosition.x, -m_vecPosition.y) * fScale);
				
		}

		public Vector2 GetTransformedPosition()
		{
			return m_vecTransformedPosition;
		}
    }
}
