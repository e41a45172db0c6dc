/*
 * Lists eight locations plus Null, which is 0 and so the default value.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum LocationViewType
	{
		Null,
		KingsTrailer,
		TwinsTrailer,
		DoctorsOffice,
		BurgerBar,
		Shop,
		TBar,
		GameRoom,
		TrucksTruck
	}
}
