/*
 * Lists the two opponents. The values start at 1, so the default value 0 names neither of them.
 */
namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public enum EnumOpponentList
	{
		King = 1,
		Truck = 2
	}
}
