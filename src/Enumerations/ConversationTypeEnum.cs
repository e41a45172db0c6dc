/*
 * Lists four conversation kinds. AutoStart is 0, so it is the default value.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum ConversationTypeEnum
	{
		AutoStart,
		OnClick,
		Mixed,
		Extension
	}
}
