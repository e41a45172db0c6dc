/*
 * Names each sprite sheet by a fixed number. No member has the value 3, so casting 3 to this type
 * gives an unnamed value.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum SpriteSheetEnum
	{
		Gui = 1,
		Girls = 2,
		Exterior = 4,
		WardenAndCherry = 5,
		Items = 6,
		Furniture = 7,
		Rednecks = 8,
		Effects = 9,
		ToasterPuzzle = 10,
		BeerLifter = 11,
		TargetShooter = 12
	}
}
