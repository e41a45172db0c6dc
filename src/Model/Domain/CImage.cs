/*
 * Holds an image definition: its OID, name, file name, sprite sheet and the list of collision
 * circles used for hit tests. Intersects checks a point against each circle's cached transformed
 * position with its unscaled radius, so the circles must already be transformed for the image's
 * current placement.
 */
using System.Collections.Generic;
using VELRALIX.TrailerParkKingEp2.Enumerations;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
    /// <summary>
    /// This class stores the definition values for an Image. 
    /// </summary>
    public class CImage
    {
        private int m_iOID;
        private string m_sName;
        private string m_sFileName;
		/// <summary>
		/// Public field behind the SpriteSheet property; writing either one changes the same value.
		/// </summary>
		public SpriteSheetEnum m_pSpriteSheetEnum;
        private List<CCircle> m_pCCircleList = new List<CCircle>();
        
        public CImage()
        {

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

        public string FileName
        {
            get
            {
                return m_sFileName;
            }
            set
            {
                m_sFileName = value;
            }
        }

		public SpriteSheetEnum SpriteSheet
		{
			get
			{
				return m_pSpriteSheetEnum;
			}
			set
			{
				m_pSpriteSheetEnum = value;
			}
		}
        
        public List<CCircle> CircleList
        {
            get
            {
                return m_pCCircleList;
            }
            set
            {
                m_pCCircleList = value;
            }
        }


		public bool Intersects(UnityEngine.Vector2 vecPosition)
		{
			
			// Returns on the first passing circle; an empty circle list never intersects. No scale
			// is applied to the radius, unlike in CActor.Intersects(Vector2, float).
			foreach (CCircle pCCircle in m_pCCircleList)
			{
				if(VELRALIX.TrailerParkKingEp2.Model.Services.CVectorUtility.BoundingCircle(pCCircle.GetTransformedPosition(), pCCircle.GetRadius(), vecPosition, 1))
				{
					return true;
				}
			}

			return false;
		}
    }
}
