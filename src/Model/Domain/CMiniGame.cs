/*
 * Holds whether a mini-game succeeded. It starts false, and Reset, which Initialize calls, leaves
 * it unchanged.
 */
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Services;

namespace VELRALIX.TrailerParkKingEp2.Model.Domain
{
	public class
		CMiniGame
	{
		bool		m_bIsSuccess						= false;			
		
		public
			CMiniGame()
		{
		}
		
		public void
			Initialize()
		{
			Reset();
		}
		public void
			Reset()
		{
		}
		public  bool 			
			IsSuccess
		{
			get { return m_bIsSuccess; }
			set	{ m_bIsSuccess = value; }
		}	
	}
}
