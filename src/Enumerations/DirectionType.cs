/*
 * Lists four directions plus None, which is 0 and so the default value.
 */
namespace VELRALIX.TrailerParkKingEp2.Enumerations
{
	public enum DirectionType
	{
		None,
		Left,
		Right,
		Up,
		Down
	}
}
