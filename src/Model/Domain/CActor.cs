/*
 * Holds the definition data of a scene actor: identity, name, visibility and enabled flags,
 * position and offset, image and inventory image, draw order, angle, scale and combine data. Clone
 * builds a new actor from another actor's values. Both Intersects overloads hit-test a point
 * against the collision circles of the actor's image. Those tests read each circle's stored
 * transformed position, so CCircle.CalcTransformedPosition must already have run for the actor's
 * current placement.
 */
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the definition values for an actor. 
    /// </summary>
    public class CActor
    {
		private int m_iOID = 0;
        private string m_sName;
        private bool m_bVisible = false;
		private bool m_bEnabled = false;
		private bool m_bRandomAlpha = false;
		private Vector2 m_vecPosition = new Vector2();
		private Vector2 m_vecOffset = new Vector2();
        private CImage m_pCImage;
        private CImage m_pCInventoryImage;
        private int m_iDrawOrder;
        private float m_fAngle;
        private bool m_bIsViewableAsInventory;
		private bool m_bIsPerson;
		private int? m_iCombineGroup;
		private bool m_bIsCombineResult;
		/// <summary>
		/// Defaults to 1.0, so a newly built actor is unscaled; Clone copies the value from the
		/// source actor.
		/// </summary>
		private float m_fScale = 1.0f;
		
        public CActor()
        {

        }

		public void Initialize()
		{
		}

		/// <summary>
		/// Copies values from the given actor rather than from this instance, so any CActor can
		/// call it. The result is a new object whose fields are mostly set through the properties.
		/// </summary>
		public CActor Clone(CActor pCActor)
		{
			CActor pCActorClone = new CActor();

			pCActorClone.OID = pCActor.OID;
			pCActorClone.Name = pCActor.Name;
			pCActorClone.Visible = pCActor.Visible;
			pCActorClone.Enabled = pCActor.Enabled;
			pCActorClone.RandomAlpha = pCActor.RandomAlpha;
			// Position and offset are copied component by component into fresh Vector2 values,
			// which are written straight to the clone's fields.
			Vector2 p = new Vector2();
			p.x = pCActor.m_vecPosition.x;
			p.y = pCActor.m_vecPosition.y;
			pCActorClone.m_vecPosition = p;
			Vector2 v = new Vector2();
			v.x = pCActor.m_vecOffset.x;
			v.y = pCActor.m_vecOffset.y;
			pCActorClone.m_vecOffset = v;
			// CImage is a class, so the clone shares the same image object and circle list with
			// the source; changing a circle through one actor changes it for both.
			pCActorClone.Image = pCActor.Image;
			pCActorClone.DrawOrder = pCActor.m_iDrawOrder;
			pCActorClone.Angle = pCActor.Angle;
			pCActorClone.IsViewableAsInventory = pCActor.IsViewableAsInventory;
			pCActorClone.IsPerson = pCActor.IsPerson;
			pCActorClone.CombineGroup = pCActor.CombineGroup;
			pCActorClone.IsCombineResult = pCActor.IsCombineResult;
			pCActorClone.Scale = pCActor.Scale;
				
			return pCActorClone;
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

        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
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

		public bool Enabled
		{
			get
			{
				return m_bEnabled;
			}
			set
			{
				m_bEnabled = value;
			}
		}

		public bool RandomAlpha
		{
			get
			{
				return m_bRandomAlpha;
			}
			set
			{
				m_bRandomAlpha = value;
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

        public CImage Image
        {
            get
            {
                return m_pCImage;
            }
            set
            {
                m_pCImage = value;
            }
        }

        public CImage InventoryImage
        {
            get
            {
                return m_pCInventoryImage;
            }
            set
            {
                m_pCInventoryImage = value;
            }
        }

        public int DrawOrder
        {
            get
            {
                return m_iDrawOrder;
            }
            set
            {
                m_iDrawOrder = value;
            }
        }

        public float Angle
        {
            get
            {
                return m_fAngle;
            }
            set
            {
                m_fAngle = value;
            }
        }

        public bool IsViewableAsInventory
        {
            get
            {
                return m_bIsViewableAsInventory;
            }
            set
            {
                m_bIsViewableAsInventory = value;
            }
        }

		public bool IsPerson
		{
			get
			{
                return m_bIsPerson;
			}
			set
			{
                m_bIsPerson = value;
			}
		}

		public int? CombineGroup
		{
			get
			{
				return m_iCombineGroup;
			}
			set
			{
				m_iCombineGroup = value;
			}
		}
		
		public bool IsCombineResult
		{
			get
			{
				return m_bIsCombineResult;
			}
			set
			{
				m_bIsCombineResult = value;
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

		/// <summary>
		/// Returns true on the first circle whose stored transformed position and unscaled radius
		/// pass CVectorUtility.BoundingCircle against the point. An actor with no image, or with an
		/// image whose circle list is empty, never intersects.
		/// </summary>
		public bool Intersects(Vector2 vecPosition)
		{
			
			if(m_pCImage != null)
			{
				foreach (CCircle pCCircle in m_pCImage.CircleList)
				{
					if(CVectorUtility.BoundingCircle(pCCircle.GetTransformedPosition(), pCCircle.GetRadius(), vecPosition, 1))
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool Intersects(Vector2 vecPosition, float fScale)
		{
			
			if(m_pCImage != null)
			{
				foreach (CCircle pCCircle in m_pCImage.CircleList)
				{
					// Only the radius is scaled, and the product is truncated to int: radius 25 at
					// fScale 0.5 gives 12.5, which is passed as 12. The circle centre is used as
					// last transformed, so any scaling of the centre must already be in it.
					if(CVectorUtility.BoundingCircle(pCCircle.GetTransformedPosition(), (int)(pCCircle.GetRadius() * fScale), vecPosition, 1))
					{
						return true;
					}
				}
			}

			return false;
		}
    }
}
