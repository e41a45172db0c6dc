/*
 * Names each stage scene with its own number, counting up from 2001 in the order the members are
 * declared.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum StageTypeEnum
	{
		/// <summary>
		/// Only this member has an explicit value. Each later member is one more than the one
		/// before, so TwinsTrailer is 2002 and TBar is 2003. Inserting, removing or reordering
		/// members changes the number of every member after that point.
		/// </summary>
		BurgerBar = 2001,
		TwinsTrailer,
		TBar,
		KingsTrailerWithClosedDoor,
		GameRoom,
		KingsBedroomWithSheep,
		StripClubTruckBeingShocked,
		Restroom,
		JailOfficerVikki,
		StripClubKingOutside,
		KingAwaken,
		KingSittingOnBed,
		KingAndCelineOnTheBed,
		KingsTrailerRedneckLimoGirls,
		CelineHoldingTheCanadianBeaver,
		KingAgainstTheBars,
		LowerFloorOfOuthouseWithTruck,
		GameRoomShootingRange,
		KingsTrailerSkinnyInTheBedroom,
		UpperOuthouseEmpty,
		PetShop,
		MagicShop,
		FuneralTreeCelineAndVikki,
		FuneralTreeRedneckLimo,
		LowerOuthouseSkinny,
		KingFarts,
		SkinnyAfterFart,
		LowerOuthouseTruckOnSheep,
		KingSpeakAtTrucksFuneral,
		TrucksAwakening,
		EmptyCasket,
		LowerOuthouseReporterSwallows,
		LowerOuthouseEmpty,
		StripClubEmpty,
		FuneralTreeVikki,
		FuneralTreeVikkiAndTruck,
		FuneralTreeKingsFoot,
		OldTrailerParkBigMartExplosion,
		OldTrailerParkTruckAfterExplosion,
		StripClubDate,
		BigMartCanadianGoose,
		BigMartKingAndSkinny,
		UpperOuthouseSkinny,
		UpperOuthouseKingReading,
		FuneralTreeVikkiShooting,
		FuneralTreeGamerGirlAndVikki,
		BigMartTruckRoasting,
		BigMartTruckWithApple,
		DoctorsOfficeEmpty,
		StripClubTrucksHamsterBall,
		StripClubExitViewEmpty,
		StripClubTicTacToe,
		BigMartGreeter,
		/// <summary>
		/// This is the fifty-fourth member, so its value is 2054.
		/// </summary>
		BigMartKingOnWalkieTalkie
	}
}
