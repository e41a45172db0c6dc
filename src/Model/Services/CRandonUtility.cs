/*
 * Keeps one shared System.Random for all callers and draws floats in a given range from it.
 */
using System;

namespace VELRALIX.TrailerParkKingEp2.Model.Services
{
    public class CRandonUtility
    {
        public CRandonUtility()
        {
        }

        /// <summary>
        /// A single static instance is shared by the Random property and by RandomBetween.
        /// </summary>
        private static System.Random random = new System.Random();

        public static Random Random
        {
            get
            {
                return random;
            }
        }

        /// <summary>
        /// NextDouble is in [0, 1), so the result is in [min, max); with min 2, max 6 and a draw of
        /// 0.5 it returns 4.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

}
