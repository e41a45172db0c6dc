/*
 * Marks a tic-tac-toe square's state. Empty is 0, so a newly created array of squares starts with
 * every square empty.
 */
namespace VELRALIX.TrailerParkKingEp2.Controller.Behaviors
{
	public enum EnumTicTacToeSquares
	{
		Empty,
		X,
		O
	}
}
