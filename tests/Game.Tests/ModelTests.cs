/*
 * Tests for the level model, with no screen. TestLevel reads the shipped level XML through Unity's
 * Resources and XmlSerializer, builds a CLevel from it with CModelFactory and registers that level
 * with CServiceLocator. Each test then checks one part of the model: what loads, script
 * positioning, conversation navigation and lookup, player movement, parsing that ignores the
 * culture, hit-testing, word counts, next and previous lookups, translation back to XML, and the
 * vector helpers. The level is registered in a shared static locator, so the assembly turns off
 * xUnit's parallel test runs and tests cannot overwrite each other's registration.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using VELRALIX.TrailerParkKingEp2.Enumerations;
using VELRALIX.TrailerParkKingEp2.Model.Commands;
using VELRALIX.TrailerParkKingEp2.Model.Domain;
using VELRALIX.TrailerParkKingEp2.Model.Factory;
using VELRALIX.TrailerParkKingEp2.Model.Services;
using VELRALIX.TrailerParkKingEp2.Model.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The shipped level data, read as CLevelState reads it.</summary>
	public static class TestLevel
	{
		/// <summary>
		/// Deserializes with an explicit root element named CLevelXml, so the document's root must
		/// carry that name.
		/// </summary>
		public static CLevelXml ReadXml()
		{
			TextAsset pText = (TextAsset)Resources.Load("Xml/Unity.TPK.Ep.2.Free.Editor.Data");
			XmlSerializer pSerializer = new XmlSerializer(typeof(CLevelXml), new XmlRootAttribute { ElementName = "CLevelXml", IsNullable = true });
			CLevelXml pCLevelXml = (CLevelXml)pSerializer.Deserialize(new XmlTextReader(new StringReader(pText.text)));
			// Initialize runs before the object is returned. A caller such as
			// ItemWhoseActorIsMissingThrows can still edit its lists before handing it to
			// LoadLevel.
			pCLevelXml.Initialize();
			return pCLevelXml;
		}

		public static CLevel Load()
		{
			// The level is initialized before it is registered, so anything that finds it through
			// the locator gets the initialized instance.
			CLevel pCLevel = CModelFactory.GetInstance().LoadLevel(ReadXml(), 3);
			pCLevel.Initialize();
			CServiceLocator.Register(pCLevel);
			return pCLevel;
		}

		/// <summary>
		/// Calls pStep iCount times in a row. A zero or negative count calls it zero times.
		/// </summary>
		public static void Frames(int iCount, Action pStep)
		{
			for (int i = 0; i < iCount; i++) pStep();
		}
	}

	public class ModelTests
	{
		[Fact]
		public void LevelLoadsFromXml()
		{
			CLevel pCLevel = TestLevel.Load();

			CImage pBuddyImage = pCLevel.FindImage(5);
			Assert.Equal(2, pBuddyImage.CircleList.Count);
			// The first of image 5's two circles sits at (0, 40).
			Assert.Equal(new Vector2(0, 40), pBuddyImage.CircleList[0].Position);

			CMap pCMap = pCLevel.SelectedMap;
			Assert.Same(pCLevel.MapList[0], pCMap);
			CLocation pTrailer = pCMap.FindLocationByOID(3);
			// The expected value is (-40, 140), written as (600, 500) moved by (-640, -360).
			Assert.Equal(new Vector2(600 - 640, 500 - 360), pTrailer.Position);
			Assert.Same(pTrailer, pCLevel.GetPlayer().Location);
			// Locations 3 and 4 are linked both ways, so each must appear in the other's connected
			// list.
			Assert.Contains(pCMap.FindLocationByOID(4), pTrailer.ConnectedLocationList);
			Assert.Contains(pTrailer, pCMap.FindLocationByOID(4).ConnectedLocationList);
			// Locked is a number, not a flag; location 2 loads with 1.
			Assert.Equal(1, pCMap.FindLocationByOID(2).Locked);

			CStage pStage = pTrailer.GetActiveStage();
			Assert.Equal(StageTypeEnum.KingsTrailerWithClosedDoor, pStage.StageType);
			Assert.True(pStage.ExitToMap);
			Assert.Same(pBuddyImage, pStage.FindActor(301).Image);

			CConversation pMorning = pCLevel.GetConversation(10001);
			Assert.Equal(StageTypeEnum.KingsTrailerWithClosedDoor, pMorning.StageType);
			CLine pChoice = pMorning.GetLineByOid(2);
			Assert.Equal(2, pChoice.AnswerList.Count);
			Assert.Equal(ActionType.Comment, pChoice.AnswerList[0].CommandList[0].Action);
			Assert.Equal(ActionType.ShowMessage, pMorning.GetLineByOid(3).PreCommandList[0].Action);
			Assert.Same(pCLevel.FindActor(103), pCLevel.GetConversation(10005).ItemActor);
			// The inventory keeps the XML order: actor 303 first, then 304.
			Assert.Equal(new[] { 303, 304 }, pCLevel.ItemList.Select(i => i.Actor.OID));
		}

		[Fact]
		public void ItemWhoseActorIsMissingThrows()
		{
			CLevelXml pCLevelXml = TestLevel.ReadXml();
			pCLevelXml.m_pCItemXmlList.Add(new CItemXml { m_iActorOID = 999 });
			// Assert.Throws matches the exact type, so LoadLevel must throw a plain Exception when
			// an item names actor 999, which is not in the level, and not a subclass.
			Assert.Throws<Exception>(() => CModelFactory.GetInstance().LoadLevel(pCLevelXml, 3));
		}

		[Fact]
		public void PositionLevelCompletesCommandsUpToTheActTag()
		{
			CLevel pCLevel = TestLevel.Load();
			pCLevel.PositionLevel(2);
			// If no "ACT 2" tag existed, iTag would be -1. Take(0) would then be empty, and the
			// next line would demand that every command is still incomplete.
			int iTag = pCLevel.ScriptCommandList.FindIndex(c => c.Action == ActionType.Tag && c.Param1 == "ACT 2");
			Assert.All(pCLevel.ScriptCommandList.Take(iTag + 1), c => Assert.True(c.IsComplete()));
			// PositionLevel(2) completes every command up to and including the "ACT 2" tag and
			// leaves every later one incomplete.
			Assert.All(pCLevel.ScriptCommandList.Skip(iTag + 1), c => Assert.False(c.IsComplete()));
		}

		[Fact]
		public void ConversationNavigation()
		{
			CLevel pCLevel = TestLevel.Load();
			CConversation pCConversation = pCLevel.GetConversation(10001);
			Assert.Equal(1, pCConversation.GetCurrentLine().OID);
			pCConversation.NextLine();
			pCConversation.NextLine(1);
			Assert.Equal(3, pCConversation.GetCurrentLine().OID);

			// A command override wins once, then the line's own next line is followed again.
			pCConversation.GetCurrentLine().CommandOverrideNextLineOID = 1;
			pCConversation.GetCurrentLine().CommandOverride = true;
			pCConversation.NextLine();
			Assert.Equal(1, pCConversation.GetCurrentLine().OID);
			pCConversation.QueueNextLine(4);
			pCConversation.NextLine();
			Assert.Equal(4, pCConversation.GetCurrentLine().OID);
			pCConversation.Reset();
			Assert.Equal(1, pCConversation.GetCurrentLine().OID);

			CActor pBuddy = pCLevel.FindActor(301);
			// FindConversationList returns the buddy's conversations 10002, 10003 and 10004 in
			// that order.
			Assert.Equal(new[] { 10002, 10003, 10004 }, pCLevel.FindConversationList(pBuddy, false).Select(c => c.OID));
			pCLevel.GetConversation(10002).Lock();
			Assert.True(pCLevel.GetConversation(10002).IsLocked());
			Assert.Equal(10003, pCLevel.FindConversation(pBuddy, false).OID);
			// With false, the locked 10002 is passed over and 10003 is returned. With true, 10002
			// comes back even though it is locked.
			Assert.Equal(10002, pCLevel.FindConversation(pBuddy, true).OID);
			pCLevel.GetConversation(10002).Unlock();
			Assert.False(pCLevel.GetConversation(10002).IsLocked());
			Assert.Equal(10001, pCLevel.FindConversation(StageTypeEnum.KingsTrailerWithClosedDoor, false).OID);
			Assert.Equal(10005, pCLevel.FindUseConversation(pBuddy, pCLevel.FindActor(103), false).OID);
			// No use-conversation pairs the buddy with actor 303, so the lookup returns null
			// rather than throwing.
			Assert.Null(pCLevel.FindUseConversation(pBuddy, pCLevel.FindActor(303), false));
		}

		[Fact]
		public void PlayerWalksAndClimbs()
		{
			CLevel pCLevel = TestLevel.Load();
			CPlayer pCPlayer = pCLevel.GetPlayer();
			CLocation pTrailer = pCPlayer.Location, pBar = pCLevel.SelectedMap.FindLocationByOID(1), pRoof = pCLevel.SelectedMap.FindLocationByOID(4);

			pCPlayer.SetPlayersDestination(pBar);
			Assert.Equal(DirectionType.Left, pCPlayer.GetDirection());
			// Setting a destination clears Location: while travelling the player is at no
			// location, and the bar lies to the left.
			Assert.Null(pCPlayer.Location);
			int iSteps = 0;
			bool bFootstep = false;
			// Capped at 1000 updates, so a player that never arrives fails the next assertion
			// instead of hanging the test.
			while (pCPlayer.Location == null && iSteps++ < 1000)
			{
				pCPlayer.Update();
				// The |= keeps the flag true once any frame has reported a footstep.
				bFootstep |= pCPlayer.GetFootstepSound();
			}
			Assert.Same(pBar, pCPlayer.Location);
			Assert.True(bFootstep);
			Assert.True(pCPlayer.IsAtDestination());

			pCPlayer.SetPlayersDestination(pTrailer);
			Assert.Equal(DirectionType.Right, pCPlayer.GetDirection());
			pCPlayer.Update();
			pCPlayer.ReverseDirection();
			Assert.Equal(DirectionType.Left, pCPlayer.GetDirection());
			// ReverseDirection turns the player around and makes the bar, the place just left, the
			// destination again.
			Assert.Same(pBar, pCPlayer.DestinationLocation);

			pCPlayer.Location = pTrailer;
			// Location is set and the destination cleared before each new SetPlayersDestination,
			// so each leg starts from a resting player.
			pCPlayer.DestinationLocation = null;
			pCPlayer.SetPlayersDestination(pRoof);
			Assert.Equal(DirectionType.Up, pCPlayer.GetDirection());
			bool bLadder = false;
			// Thirty updates are enough for the climb toward the roof to report the ladder sound
			// at least once.
			for (int i = 0; i < 30; i++)
			{
				pCPlayer.Update();
				bLadder |= pCPlayer.GetLadderSound();
			}
			Assert.True(bLadder);
			pCPlayer.Location = pRoof;
			pCPlayer.DestinationLocation = null;
			pCPlayer.SetPlayersDestination(pTrailer);
			Assert.Equal(DirectionType.Down, pCPlayer.GetDirection());

			// A segment shorter than four units is walked in one step.
			CLocation pNear = new CLocation { Position = pTrailer.Position + new Vector2(0, -2) };
			pCPlayer.Location = pTrailer;
			pCPlayer.DestinationLocation = null;
			pCPlayer.SetPlayersDestination(pNear);
			pCPlayer.Update();
			Assert.Same(pNear, pCPlayer.Location);
			// The player lands exactly on the target's position, with no overshoot.
			Assert.Equal(pNear.Position, pCPlayer.GetPosition());
		}

		[Fact]
		public void PositionsReadTheSameInACommaCulture()
		{
			System.Globalization.CultureInfo pCulture = System.Globalization.CultureInfo.CurrentCulture;
			// German formatting uses a comma as the decimal mark. A parse that followed the
			// current culture would misread "12.5".
			System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				Assert.Equal(new Vector2(12.5f, 40), new CActorXml { m_vecPosition = "12.5 40" }.GetPosition());
				Assert.Equal(new Vector2(0.5f, 3), new CCircleXml { m_vecPosition = "0.5 3" }.GetPosition());
				Assert.Equal(new Vector2(100.25f, 250), new CLocationXml { m_vecPosition = "100.25 250" }.GetPosition());
			}
			finally
			{
				// The culture is restored in finally, so a failed assertion cannot leave later
				// tests running under de-DE.
				System.Globalization.CultureInfo.CurrentCulture = pCulture;
			}
		}

		[Fact]
		public void StageFindsTheTopmostEnabledActor()
		{
			CLevel pCLevel = TestLevel.Load();
			CStage pBar = pCLevel.SelectedMap.FindLocationByOID(1).GetActiveStage();
			// A click at (400, 380) hits actor 101, and hovering there reports true. At (50, 50)
			// no actor is hit.
			Assert.Equal(101, pBar.OnClick(new Vector2(400, 380)).OID);
			Assert.True(pBar.OnHover(new Vector2(400, 380)));
			Assert.Null(pBar.OnClick(new Vector2(50, 50)));
			Assert.False(pBar.OnHover(new Vector2(50, 50)));

			// Moved over the bartender, the wrench (drawn above him) is hit first.
			CActor pWrench = pBar.FindActor(103);
			pWrench.Position = new Vector2(400, 380);
			// Where actors overlap, the one drawn higher wins, so the wrench at 103 is returned.
			Assert.Equal(103, pBar.OnClick(new Vector2(400, 380)).OID);
			pWrench.Enabled = false;
			// A disabled actor is skipped, so the click falls through to the bartender at 101.
			Assert.Equal(101, pBar.OnClick(new Vector2(400, 380)).OID);
		}

		[Fact]
		public void WordCountCountsSpeakersLinesByAct()
		{
			CLevel pCLevel = TestLevel.Load();
			int iWords = pCLevel.GetWordCount(1, false);
			Assert.True(iWords > 0);
			pCLevel.GetConversation(10001).ExcludeWordCount = true;
			// Conversation 10001 adds 6 words to act 1. Excluding it lowers the normal count by 6,
			// and the true flag counts only excluded conversations, which gives 6. Act 2 has no
			// counted words.
			Assert.Equal(iWords - 6, pCLevel.GetWordCount(1, false));
			Assert.Equal(6, pCLevel.GetWordCount(1, true));
			Assert.Equal(0, pCLevel.GetWordCount(2, false));
		}

		[Fact]
		public void FindNextAndPrevious()
		{
			CLevel pCLevel = TestLevel.Load();
			Assert.Equal(10002, pCLevel.FindNextConversation(10001).OID);
			Assert.Equal(10001, pCLevel.FindPreviousConversation(10002).OID);
			// The first conversation has no predecessor, so the lookup yields null.
			Assert.Null(pCLevel.FindPreviousConversation(10001));
			Assert.Equal(91, pCLevel.FindNextImage(9).OID);
			Assert.Equal(9, pCLevel.FindPreviousImage(91).OID);
			Assert.Null(pCLevel.FindNextMap(1));
			// With only map 1 in the level, both neighbours are null.
			Assert.Null(pCLevel.FindPreviousMap(1));
			CStage pStage = pCLevel.SelectedMap.FindLocationByOID(4).GetActiveStage();
			Assert.Equal(304, pStage.FindNextActor(303).OID);
			Assert.Equal(303, pStage.FindPreviousActor(304).OID);
		}

		[Fact]
		public void TranslateAndHelpInfo()
		{
			CCommand pCCommand = new CCommand { Action = ActionType.PlaySound, Param1 = "Alert,50", Param2 = "x" };
			// Translate copies the action and both parameters verbatim; "Alert,50" is not split or
			// parsed.
			CCommandXml pCCommandXml = CModelFactory.Translate(pCCommand);
			Assert.Equal(ActionType.PlaySound, pCCommandXml.m_enumAction);
			Assert.Equal("Alert,50", pCCommandXml.m_sParam1);
			Assert.Equal("x", pCCommandXml.m_sParam2);
			Assert.Equal(303, CModelFactory.Translate(new CItem { Actor = new CActor { OID = 303 } }).m_iActorOID);

			// The help text is the action's parameter names joined by ", ". Tag takes no
			// parameters, so its text is empty.
			Assert.Equal("iOnSuccessLine, iOnFailureLine", CHelpInfoUtility.GetParamHelpInfo(ActionType.OnMiniGameResult).ToString());
			Assert.Equal("sSoundName, iVolume", CHelpInfoUtility.GetParamHelpInfo(ActionType.PlayMusic).ToString());
			Assert.Equal("", CHelpInfoUtility.GetParamHelpInfo(ActionType.Tag).ToString());
		}

		[Fact]
		public void TargetAndTruckMove()
		{
			CImage pCImage = new CImage();
			CTarget pCTarget = new CTarget(pCImage, new Vector2(10, 10), new Vector2(2, -1), 1, 1, 1);
			pCTarget.Update();
			// One Update adds the step (2, -1) to (10, 10), which gives (12, 9). A live target
			// keeps alpha 1.
			Assert.Equal(new Vector2(12, 9), pCTarget.Position);
			Assert.Equal(1, pCTarget.Alpha);
			pCTarget.IsDead = true;
			pCTarget.Update();
			// Once IsDead is set, each Update lowers alpha, here by 1/15 in one frame.
			Assert.Equal(1 - 1 / 15f, pCTarget.Alpha, 4);

			CTruck pCTruck = new CTruck();
			pCTruck.Initialize();
			pCTruck.Update();
			// After Initialize and one Update the truck stands at (1111, 600) and is not visible.
			Assert.Equal(new Vector2(1111, 600), pCTruck.Position);
			Assert.False(pCTruck.Visible);
		}

		[Fact]
		public void VectorUtility()
		{
			// 0 points up (negative y) and angles grow clockwise.
			Assert.Equal(0, CVectorUtility.CalculateAngleBetween(new Vector2(0, 0), new Vector2(0, -10)), 4);
			Assert.Equal(Mathf.PI / 2, CVectorUtility.CalculateAngleBetween(new Vector2(0, 0), new Vector2(10, 0)), 4);
			// The difference wraps around the circle: 0.1 + 2π - 6.2 ≈ 0.183, not -6.1.
			Assert.Equal(0.1f + 2 * Mathf.PI - 6.2f, CVectorUtility.CalculateAngleDifference(0.1f, 6.2f), 4);
			Assert.Equal(5, CVectorUtility.CalculateDistance(new Vector2(0, 0), new Vector2(3, 4)), 4);
			// The centres are 5 apart. Radii 5 + 1 = 6 exceed that and count as a hit; radii 4 + 1
			// = 5 only touch and do not.
			Assert.True(CVectorUtility.BoundingCircle(new Vector2(0, 0), 5, new Vector2(5, 0), 1));
			Assert.False(CVectorUtility.BoundingCircle(new Vector2(0, 0), 4, new Vector2(5, 0), 1));
			// (5, 3) lies over the segment, so the distance is the perpendicular 3.
			Assert.Equal(3, CVectorUtility.DistanceLineSegmentToPoint(new Vector2(0, 0), new Vector2(10, 0), new Vector2(5, 3)), 4);
			// (13, 4) lies past the end (10, 0), so the distance is to that endpoint: √(3² + 4²) =
			// 5.
			Assert.Equal(5, CVectorUtility.DistanceLineSegmentToPoint(new Vector2(0, 0), new Vector2(10, 0), new Vector2(13, 4)), 4);
			// At angle 0 the x offset is added and the y offset subtracted: (100 + 10, 100 - 20) =
			// (110, 80).
			Vector2 vecAdjusted = CVectorUtility.CalculateAdjustedPosition(new Vector2(100, 100), 0, new Vector2(10, 20));
			Assert.Equal(110, vecAdjusted.x, 3);
			Assert.Equal(80, vecAdjusted.y, 3);
		}
	}
}
