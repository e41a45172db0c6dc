/*
 * Holds a message's style number, screen position and text. It starts with style 0, position (0,
 * 0) and an empty builder.
 */
using System.Text;
using UnityEngine;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	public class 
		CMessage
	{
		int			m_iStyle						= 0;
		Vector2		m_vecPosition					= new Vector2();
		StringBuilder m_sbText						= new StringBuilder();
		
		public
			CMessage()
		{
		}
		
        public int
            Style
        {
            get { return m_iStyle; }
            set { m_iStyle = value; }
        }

        public Vector2
            Position
        {
            get { return m_vecPosition; }
            set { m_vecPosition = value; }
        }

        /// <summary>
        /// Returns the builder itself, so appending through it changes the message in place.
        /// </summary>
        public StringBuilder
            sbText
        {
            get { return m_sbText; }
            set { m_sbText = value; }
        }
		
	}
		
}
