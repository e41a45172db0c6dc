/*
 * Static registry that holds at most one current level and one current mini game: Register sets
 * each one, Get reads it and Unregister clears it.
 */
using VELRALIX.TrailerParkKingEp2.Model.Domain;

namespace VELRALIX.TrailerParkKingEp2.Model.Services
{
	public class CServiceLocator
	{
        /// <summary>
        /// Register replaces any earlier level; GetLevel returns null before registration or after
        /// UnregisterLevel.
        /// </summary>
        private static CLevel m_pCLevel = null;
        public static void Register(CLevel pCLevel) { CServiceLocator.m_pCLevel = pCLevel; }
		public static CLevel GetLevel() { return m_pCLevel; }
        public static void UnregisterLevel() { m_pCLevel = null; }

		
		/// <summary>
		/// Works the same way as the level slot, independently of it.
		/// </summary>
		private static CMiniGame m_pCMiniGame;
        public static void Register(CMiniGame pCMiniGame) { CServiceLocator.m_pCMiniGame = pCMiniGame; }

		public static CMiniGame GetMiniGame() { return m_pCMiniGame; }
        public static void UnregisterMiniGame() { m_pCMiniGame = null; }
	}
}
