/*
 * Lists three suspect states, numbered 1 to 3. The default value 0 names none of them.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum SuspectStateEnum
	{
		Unknown = 1,
		Identified,
		Cleared
	}
}
