/*
 * Lists two keg colors, numbered 1 and 2. The default value 0 names neither of them.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum KegColorEmum
	{
		Red = 1,
		Green
	}
}
