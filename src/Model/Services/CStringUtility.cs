/*
 * Small helpers that take characters from the end or the start of a string.
 */
namespace VELRALIX.TrailerParkKingEp2.Model.Services
{
	public static class CStringUtility
	{
        /// <summary>
        /// Extension method: "abcdef".Right(2) gives "ef". A length greater than the string's
        /// length makes Substring throw.
        /// </summary>
        public static string Right(this string value, int length) {
            return value.Substring(value.Length - length);
        }
		
		/// <summary>
		/// Not an extension method, unlike Right: Left("abcdef", 2) gives "ab".
		/// </summary>
		public static string Left(string param, int length)
		{
			return param.Substring(0, length);
		}
	}
}
