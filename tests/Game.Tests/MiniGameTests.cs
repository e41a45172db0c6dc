/*
 * Tests of the three mini-games: tic-tac-toe, the shooting range and the purchase screen.
 * OpenFromTopic reaches a game the way a player would, by asking a person about a topic and
 * advancing the reply. Board opens the tic-tac-toe state directly, and Set writes its private
 * board and turn fields through reflection so that a test can start from any position. Square
 * reads a square's sprite name and SquareAt turns a square number into a screen point for a tap.
 * The shooting range test works out a lead for the bullet from the bottle's drawn position and the
 * robot's speed.
 */
using System;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Controller.Behaviors;
using VELRALIX.TrailerParkKingEp2.Controller.Services;
using VELRALIX.TrailerParkKingEp2.Controller.States;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using Xunit;

namespace Game.Tests
{
	public class MiniGameTests
	{
		private const float NextX = LocationTests.NextX, NextY = LocationTests.NextY;

		/// <summary>In the place of the swipe given, past its entry line, the person at X,Y asked
		/// about the topic button at TX,TY, and that line's mini-game opened.</summary>
		private static Player OpenFromTopic(string sSwipe, float x, float y, float tx, float ty)
		{
			Player pPlayer = LocationTests.Ready(sSwipe);
			pPlayer.Tap(x, y);
			pPlayer.Wait(5);
			pPlayer.Tap(tx, ty);
			Assert.True(TestGame.Until(pPlayer, () => LocationTests.State() == StageStateEnum.WaitingForAnswerInput));
			pPlayer.Tap(NextX, NextY);
			pPlayer.Wait(3);
			Assert.True(CServiceLocator.GetLevel().IsMiniGameOpen);
			return pPlayer;
		}

		private static string Square(int i)
		{
			// The sprite id indexes the collection's definitions, so the name shows which mark the
			// square holds.
			tk2dSprite pSprite = TestGame.Find<tk2dSprite>("Position0" + i);
			return pSprite.Collection.spriteDefinitions[pSprite.spriteId].name;
		}

		/// <summary>
		/// Squares are numbered 1 to 9 row by row from the top left, 160 apart: 1 is at 480,520, 5
		/// at 640,360 and 9 at 800,200.
		/// </summary>
		private static Vector2 SquareAt(int i) { return new Vector2(480 + 160 * ((i - 1) % 3), 520 - 160 * ((i - 1) / 3)); }

		private static CPlayer Avatar { get { return CServiceLocator.GetLevel().GetPlayer(); } }

		[Fact]
		public void TicTacToeOpensPlaysAndReturnsToTheConversation()
		{
			// With no swipe this is the trailer; the person at 500,340 and the topic at 400,205
			// lead to tic-tac-toe.
			Player pPlayer = OpenFromTopic(null, 500, 340, 400, 205);
			Assert.IsType<CTicTacToeState>(CGameManager.GetStateManager().GetStateManager());
			Assert.All(Enumerable.Range(1, 9), i => Assert.Equal("Empty.Square", Square(i)));

			pPlayer.Tap(SquareAt(5).x, SquareAt(5).y);
			Assert.Equal("Tic.Tac.Toe-X", Square(5));
			// The opponent's O does not appear within 100 frames but does by 130.
			pPlayer.Wait(100);
			Assert.DoesNotContain("Tic.Tac.Toe-O", Enumerable.Range(1, 9).Select(Square));
			pPlayer.Wait(30);
			Assert.Single(Enumerable.Range(1, 9).Select(Square), s => s == "Tic.Tac.Toe-O");

			// A tap on a filled square is ignored, and the turn stays with the player.
			int iO = Enumerable.Range(1, 9).First(i => Square(i) == "Tic.Tac.Toe-O");
			// A tap on the O's square leaves it as O, and after 130 frames there is still a single
			// O.
			pPlayer.Tap(SquareAt(iO).x, SquareAt(iO).y);
			pPlayer.Wait(130);
			Assert.Equal("Tic.Tac.Toe-O", Square(iO));
			Assert.Single(Enumerable.Range(1, 9).Select(Square), s => s == "Tic.Tac.Toe-O");
			// X holds squares 1 and 2 with the king to move, so the tap on 3 completes the top
			// row.
			Set("XX.OO....", EnumOpponentList.King);
			pPlayer.Tap(SquareAt(3).x, SquareAt(3).y);
			pPlayer.Wait(3);
			Assert.Equal(1, Avatar.KingsWins);
			Assert.Equal("King's Score: 1", TestGame.Text("KingsScore"));
			// About 300 frames after a win the screen closes and the conversation resumes with
			// Buddy's line.
			pPlayer.Wait(300);
			Assert.Null(GameObject.Find("TicTacToeScreen"));
			Assert.False(CServiceLocator.GetLevel().IsMiniGameOpen);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == "BUDDY: You beat me fair and square."));
		}

		/// <summary>A board set up as the test says, with the given side to move, played by frames.</summary>
		private static TicTacToeScreenAI Board(Player pPlayer, string sBoard, EnumOpponentList pToMove)
		{
			// The open flag is set before the state is added; one frame then builds the board
			// screen.
			CServiceLocator.GetLevel().IsMiniGameOpen = true;
			CGameManager.GetStateManager().AddState(typeof(CTicTacToeState), 1);
			pPlayer.Wait(1);
			return Set(sBoard, pToMove);
		}

		/// <summary>The open board's squares and turn set as the test says.</summary>
		private static TicTacToeScreenAI Set(string sBoard, EnumOpponentList pToMove)
		{
			TicTacToeScreenAI pAI = TestGame.Find<TicTacToeScreenAI>("TicTacToeScreen");
			EnumTicTacToeSquares[,] pBoard = (EnumTicTacToeSquares[,])typeof(TicTacToeScreenAI).GetField("m_pEnumTicTacToeArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pAI);
			for (int i = 0; i < 9; i++)
			{
				// The string is read row by row but the array is indexed column first: i = 5 is
				// written to [2,1].
				pBoard[i % 3, i / 3] = sBoard[i] == 'X' ? EnumTicTacToeSquares.X : sBoard[i] == 'O' ? EnumTicTacToeSquares.O : EnumTicTacToeSquares.Empty;
			}
			// The turn is written as well, so the side to move is whichever the test names.
			typeof(TicTacToeScreenAI).GetField("m_pEnumPlayersTurn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pAI, pToMove);
			return pAI;
		}

		/// <summary>
		/// Each board is one move from a win along a row (1,2,3), a column (1,4,7) or a diagonal
		/// (1,5,9).
		/// </summary>
		[Theory]
		[InlineData("XX.OO....", 3)]
		[InlineData("XO.XO....", 7)]
		[InlineData("XO..X.O..", 9)]
		public void ARowColumnOrDiagonalWins(string sBoard, int iMove)
		{
			// Enter suffices here because Board opens the game over the location without a
			// conversation.
			Player pPlayer = LocationTests.Enter();
			Board(pPlayer, sBoard, EnumOpponentList.King);
			pPlayer.Tap(SquareAt(iMove).x, SquareAt(iMove).y);
			pPlayer.Wait(2);
			Assert.Equal(1, Avatar.KingsWins);
			Assert.Equal(0, Avatar.TrucksWins);
		}

		[Fact]
		public void TheComputerWinsBeforeItBlocks()
		{
			Player pPlayer = LocationTests.Enter();
			// O can win at 6 while X threatens 3; the computer plays 6.
			Board(pPlayer, "XX.OO.X..", EnumOpponentList.Truck);
			pPlayer.Wait(130);
			Assert.Equal("Tic.Tac.Toe-O", Square(6));
			Assert.Equal("Empty.Square", Square(3));
			Assert.Equal(1, Avatar.TrucksWins);
		}

		[Fact]
		public void AFullBoardIsADrawAndCloses()
		{
			Player pPlayer = LocationTests.Enter();
			// The full board holds no line of three, so neither score moves, and about 310 frames
			// later the location state returns.
			Board(pPlayer, "XOXXOOOXX", EnumOpponentList.King);
			pPlayer.Wait(2);
			Assert.Equal(0, Avatar.KingsWins + Avatar.TrucksWins);
			pPlayer.Wait(310);
			Assert.False(CServiceLocator.GetLevel().IsMiniGameOpen);
			Assert.IsType<CLocationState>(CGameManager.GetStateManager().GetStateManager());
		}

		[Fact]
		public void ShootingRangeScoresBottleHitsAndEndsAfterAMinute()
		{
			// The swipe reaches place 1, where the person at 400,340 and the topic at 400,205 open
			// the shooting range.
			Player pPlayer = OpenFromTopic("swipe 600 300 300 300", 400, 340, 400, 205);
			Assert.IsType<CShootingRangeState>(CGameManager.GetStateManager().GetStateManager());
			CLevel pCLevel = CServiceLocator.GetLevel();
			Assert.Empty(pCLevel.RobotList);
			// No robot exists at first and one has appeared after 125 frames.
			pPlayer.Wait(125);
			Assert.Single(pCLevel.RobotList);
			Assert.StartsWith("Time Remaining: 5", TestGame.Text("TimeRemaining"));

			// Aim where the robot's drawn bottle will be when the bullet lands: the bullet takes
			// y / 360 * 15 fixed steps, 20 to 50, to fall to the screen point tapped.
			CRobot pCRobot = pCLevel.RobotList[0];
			// The robot's view is found by matching its private robot field to this robot, then
			// taking its bottle renderer.
			Renderer pBottle = TestGame.Find<Transform>("RangeBackground").GetComponentsInChildren(typeof(RobotAI)).Cast<RobotAI>()
				.Single(r => typeof(RobotAI).GetField("m_pCRobot", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(r) == pCRobot)
				.GetComponentsInChildren(typeof(Renderer)).Cast<Renderer>().Single(r => r.name == "BeerBottle");
			// The test waits up to 400 frames for the bottle's centre to be between x 150 and
			// 1130.
			Assert.True(TestGame.Until(pPlayer, () => pBottle.bounds.center.x > 150 && pBottle.bounds.center.x < 1130, 400));
			Vector3 vecBottle = pBottle.bounds.center - Camera.main.transform.position;
			// A bottle at camera-relative y 540 gives 540 / 360 * 15 = 22.5 steps, inside the 20
			// to 50 clamp.
			float fSteps = Math.Min(Math.Max(vecBottle.y / 360 * 15, 20), 50);
			// The lead is velocity times the steps the bullet flies: 22.5 becomes 23, and a whole
			// count such as 20 becomes 20.5.
			vecBottle.x += pCRobot.Velocity * (fSteps % 1 == 0 ? fSteps + 0.5f : (float)Math.Floor(fSteps) + 1);
			// A count that is not whole carries the bullet on to the next whole step, past the
			// point tapped, so the tap falls short of the bottle by that much.
			Vector2 vecCentre = new Vector2(640, 360), vecAim = vecBottle;
			// The aim's own step count decides how far short of the target the tap must land, so
			// three passes scale it toward the centre by steps over rounded-up steps; 22.5 gives
			// 22.5 / 23.
			for (int i = 0; i < 3; i++)
			{
				float fAimSteps = Math.Min(Math.Max(vecAim.y / 360 * 15, 20), 50);
				vecAim = vecCentre + ((Vector2)vecBottle - vecCentre) * (fAimSteps / (float)Math.Ceiling(fAimSteps));
			}
			pPlayer.Tap(vecAim.x, vecAim.y);
			// One bullet exists as soon as the tap lands; 70 frames later the bottle has been
			// smashed and hidden, and the bullet is gone.
			Assert.Single(pCLevel.BulletList);
			Assert.Contains("Sound: plays 'Shotgun.Fire'", TestGame.Log.ToString());
			pPlayer.Wait(70);
			Assert.Contains("Sound: plays 'Bottle.Smash'", TestGame.Log.ToString());
			Assert.False(pBottle.enabled);
			// A hit scores the robot's speed, whatever its direction.
			Assert.Equal(Math.Abs(pCRobot.Velocity), Avatar.Score);
			Assert.Equal("Score: " + (int)Avatar.Score, TestGame.Text("Score"));
			Assert.Empty(pCLevel.BulletList);

			// The robot is removed only once it is more than 100 past either screen edge.
			Assert.True(TestGame.Until(pPlayer, () => !pCLevel.RobotList.Contains(pCRobot), 2000));
			Assert.True(pCRobot.Position.x - 100 > 1280 || pCRobot.Position.x + 100 < 0);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Drawn("GameOver"), 4000));
			Assert.Equal("Time Remaining: 0", TestGame.Text("TimeRemaining"));
			pPlayer.Wait(310);
			Assert.False(pCLevel.IsMiniGameOpen);
			// The closing line depends on the final score: more than 9 gives the praise.
			string sLine = Avatar.Score > 9 ? "BARTENDER: Sharp shooting!" : "BARTENDER: Keep practising.";
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == sLine));
		}

		[Fact]
		public void PurchaseScreenOpensTheStoreAndReturnsUnpaid()
		{
			// The topic at 880,205 opens the purchase screen with its voice line.
			Player pPlayer = OpenFromTopic("swipe 600 300 300 300", 400, 340, 880, 205);
			Assert.IsType<CPurchaseState>(CGameManager.GetStateManager().GetStateManager());
			Assert.Contains("Sound: plays 'Purchase.TPK2' on VoiceSource", TestGame.Log.ToString());
			// The centre tap opens the store page, which the log records, and leaves the game
			// unpaid.
			pPlayer.Tap(640, 360);
			Assert.Contains("OpenURL: market://details?id=com.example.TrailerParkKingEp2", TestGame.Log.ToString());
			Assert.False(CServiceLocator.GetMiniGame().IsSuccess);
			Assert.False(TestGame.Drawn("BackButton"));
			// Until 1200 frames have passed, the back button is hidden and a tap on its place
			// leaves the game open; afterwards the same tap closes it.
			pPlayer.Tap(60, 60);
			Assert.True(CServiceLocator.GetLevel().IsMiniGameOpen);
			pPlayer.Wait(1200);
			Assert.True(TestGame.Drawn("BackButton"));
			pPlayer.Tap(60, 60);
			Assert.False(CServiceLocator.GetLevel().IsMiniGameOpen);
			Assert.True(TestGame.Until(pPlayer, () => TestGame.Text("DialogLabel") == "BARTENDER: Maybe another time."));
		}
	}
}
