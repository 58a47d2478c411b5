/*
 * Checks the match rules on the board scene: special pieces made by long and crossing lines and
 * what each one clears, pairs of specials, tiles and obstacles, critters, worms and bombs, how
 * each level type hands over a win or a loss, and the timed level. Start paints a fixed pattern so
 * a test can lay out red lines exactly. Settled then checks that the board came to rest with no
 * holes, no pending effects or marks, and no errors. Board's private fields are read and set by
 * reflection through F and Set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	// Starts level N, dismisses the goal banner and colours the board (x + 2y) % 4, which leaves no
	// line and no red; a test draws its lines in red, so nothing else lines up by chance. A spare red
	// move, (7,2) up beside (5,1) and (6,1), keeps the board from shuffling.
	static void Start(int level, bool farTarget = true)
	{
		Play.Start(2, level);
		Play.Run("wait 3", "click BarPanel", "wait 2");
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				if (At(x, y) != null && (int)At(x, y).Type < 6) At(x, y).Type = (PieceColour)((x + 2 * y) % 4);
		Red(5, 1, 6, 1, 7, 2);
		// Targets far beyond any score stop a test from winning by accident; the goal tests pass
		// false to keep the level's own targets.
		if (farTarget) Board.targetScore = new[] { 900000, 950000, 1000000 };
	}

	static PlayingPiece At(int x, int y) { return Board.PlayingPieces[x, y]; }

	static void Red(params int[] xy)
	{
		for (int i = 0; i < xy.Length; i += 2) At(xy[i], xy[i + 1]).Type = PieceColour.Red;
	}

	static void Special(int x, int y, spclSta s, PieceColour c = PieceColour.Red)
	{
		At(x, y).pieceScript.spcl_type = s;
		// A colour ball must also carry the Special type; every other kind keeps colour c.
		At(x, y).Type = s == spclSta.spStacolor ? PieceColour.Special : c;
	}

	// A red line at (x,y), (x+1,y), (x+2,y) made by swapping (x+2,y+1) up into it.
	static void Line(int x, int y)
	{
		Red(x, y, x + 1, y, x + 2, y + 1);
		// For example, Line(0, 1) paints (0,1), (1,1) and (2,2) red, and swapping (2,2) up
		// completes (0,1) to (2,1); each call is one move, and four seconds let the clear and
		// refill finish.
		Play.Run("swap " + (x + 2) + " " + (y + 1) + " " + (x + 2) + " " + y, "wait 4");
	}

	static PieceScript[] Cells(params int[] xy)
	{
		// The scripts are captured before a move, and Gone counts those that were destroyed
		// afterwards, since Unity then reports them as null.
		return Enumerable.Range(0, xy.Length / 2).Select(i => At(xy[2 * i], xy[2 * i + 1]).pieceScript).ToArray();
	}

	static PieceScript[] All()
	{
		// Index i maps to (i % columns, i / columns); holes are skipped.
		return Enumerable.Range(0, Board.columns * Board.rows).Select(i => At(i % Board.columns, i / Board.columns))
			.Where(p => p != null).Select(p => p.pieceScript).ToArray();
	}

	static int Gone(PieceScript[] pieces) { return pieces.Count(p => p == null); }

	static void Settled()
	{
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				Assert.False(Board.gdesc[x, y] != -1 && At(x, y) == null, "hole at " + x + "," + y);
		// Zero slideDownFlag and openEffectNum mean no fall and no effect is still running.
		Assert.Equal(0, Board.Instance.slideDownFlag);
		Assert.Equal(0, Board.Instance.openEffectNum);
		Assert.DoesNotContain(Board.PlayingPieces.Cast<PlayingPiece>(), p => p != null && (p.pieceScript.isWrapped || p.pieceScript.isColor || p.pieceScript.isReDestroy));
		Assert.Empty(Engine.Errors);
	}

	static T F<T>(string name)
	{
		// Looks the field up by name, instance or static; GetValue ignores the instance for a
		// static field.
		return (T)typeof(Board).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static
			| System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(Board.Instance);
	}

	// ---------- 1. special pieces ----------

	[Theory]
	// A special piece takes the place where the swap landed (a crossing's corner) and then falls
	// into the cells the line left empty below it.
	[InlineData("four", "0 3 1 3 3 3 2 4", "swap 2 4 2 3", 2, 3, spclSta.spStaYstriped)]
	[InlineData("four down", "3 0 3 1 3 3 4 2", "swap 4 2 3 2", 3, 3, spclSta.spStaXstriped)]
	[InlineData("five", "0 3 1 3 3 3 4 3 2 4", "swap 2 4 2 3", 2, 3, spclSta.spStacolor)]
	[InlineData("L", "0 3 1 3 3 3 2 4 2 5", "swap 3 3 2 3", 2, 5, spclSta.spStawrapped)]
	[InlineData("T", "2 2 1 3 3 3 2 4 2 5", "swap 2 2 2 3", 2, 5, spclSta.spStawrapped)]
	public void LongerLinesAndCrossingLinesLeaveASpecialPiece(string shape, string cells, string swap, int x, int y, spclSta made)
	{
		Start(2);
		// For "four", red at (0,3), (1,3) and (3,3) plus (2,4), swapped up into (2,3), makes four
		// in row 3, and the special stays at (2,3).
		Red(cells.Split(' ').Select(int.Parse).ToArray());
		Play.Run(swap, "wait 4");
		Assert.True(made == At(x, y).pieceScript.spcl_type, shape);
		// A colour ball takes the Special type; other specials stay red.
		Assert.Equal(made == spclSta.spStacolor ? PieceColour.Special : PieceColour.Red, At(x, y).Type);
		Settled();
	}

	[Theory]
	[InlineData(spclSta.spStaXstriped, "0 3 1 3 2 3 3 3 5 3 6 3 7 3")]
	[InlineData(spclSta.spStaYstriped, "4 0 4 1 4 2 4 4 4 5 4 6 4 7")]
	[InlineData(spclSta.spStawrapped, "3 2 4 2 5 2 5 3 3 4 4 4 5 4")]
	public void AMatchedSpecialPieceClearsItsRowColumnOrSquare(spclSta kind, string cleared)
	{
		Start(2);
		Special(4, 4, kind);
		PieceScript[] hit = Cells(cleared.Split(' ').Select(int.Parse).ToArray());
		Red(2, 3, 3, 3);
		// The special at (4,4) moves up into (4,3) and completes the red line from (2,3); each
		// listed cell must lose its piece, and (4,3) is left out because a new piece lands there.
		Play.Run("swap 4 4 4 3", "wait 5");
		Assert.Equal(hit.Length, Gone(hit));
		// The special is used up, so the piece now at (4,3) is not of its kind.
		Assert.NotEqual(kind, At(4, 3).pieceScript.spcl_type);
		Settled();
	}

	// ---------- 2. combinations ----------

	// Waits out the effects of a combination; a colour ball left marked isColor fires once more when
	// the board settles.
	static void WaitForEffects()
	{
		// Waits at least four seconds and at most thirty, for as long as effects, falls or colour
		// and wrapped marks remain.
		for (int i = 0; i < 30 && (Board.Instance.openEffectNum > 0 || Board.Instance.slideDownFlag > 0 || i < 4
			|| Board.PlayingPieces.Cast<PlayingPiece>().Any(p => p != null && (p.pieceScript.isColor || p.pieceScript.isWrapped))); i++) Play.Run("wait 1");
	}

	[Theory]
	[InlineData(spclSta.spStacolor, spclSta.spStaNormal, 12)]      // 1: every piece of the other's colour
	[InlineData(spclSta.spStacolor, spclSta.spStaXstriped, 20)]    // 2: that colour turns striped and fires
	[InlineData(spclSta.spStacolor, spclSta.spStaYstriped, 20)]    // 3
	[InlineData(spclSta.spStacolor, spclSta.spStawrapped, 12)]     // 4
	[InlineData(spclSta.spStaXstriped, spclSta.spStaYstriped, 15)] // 5: enlarge, row and column
	[InlineData(spclSta.spStawrapped, spclSta.spStawrapped, 25)]   // 6: a 5x5 square
	[InlineData(spclSta.spStawrapped, spclSta.spStaXstriped, 15)]  // 7: a row and a column
	[InlineData(spclSta.spStacolor, spclSta.spStacolor, 64)]       // 8: the tornado takes the board
	public void SwappingTwoSpecialPiecesFiresTheirCombinationAndTheBoardGoesOn(spclSta a, spclSta b, int atLeast)
	{
		Start(2);
		Special(3, 3, a, PieceColour.Green);
		// The two specials sit one above the other, so swapping them fires the pair; All()
		// captures every piece so Gone can count the whole board, where 64 means all of it.
		Special(3, 4, b, PieceColour.Green);
		PieceScript[] board = All();
		Play.Run("swap 3 3 3 4");
		WaitForEffects();
		Assert.InRange(Gone(board), atLeast, 64);
		Assert.Equal(19, Board.MoveNum);
		Settled();
		// A further swap checks that the board still accepts input after the combination.
		Play.Run("swap 0 0 1 0", "wait 1");
	}

	[Fact]
	public void TheTornadoGivesTheBoardBackWhenTheLastColumnHoldsNothingItTakes()
	{
		Start(2);
		// Column 7 is filled with shale from top to bottom.
		for (int y = 0; y < Board.rows; y++) At(7, y).Type = PieceColour.Shale;
		Special(3, 3, spclSta.spStacolor);
		Special(3, 4, spclSta.spStacolor);
		Play.Run("swap 3 3 3 4");
		WaitForEffects();
		Settled();
	}

	// ---------- 3. tiles and obstacles ----------

	static int Count(PieceColour c) { return Board.PlayingPieces.Cast<PlayingPiece>().Count(p => p != null && p.Type == c); }

	[Fact]
	public void IceDoubleIceAndStoneLoseALayerUnderAMatch()
	{
		Start(3);
		Assert.Equal(new[] { 6, 6, 7 }, new[] { Board.gdesc[2, 2], Board.gdesc[3, 2], Board.gdesc[4, 2] });
		Line(2, 2);
		// One line takes one layer from each cell: 6 goes to 1, plain, and 7 goes to 6.
		Assert.Equal(new[] { 1, 1, 6 }, new[] { Board.gdesc[2, 2], Board.gdesc[3, 2], Board.gdesc[4, 2] });
		Settled();

		Start(10);
		Red(0, 8, 1, 8, 2, 7);
		Play.Run("swap 2 7 2 8", "wait 4");
		Assert.Equal(new[] { 7, 7, 7, 8 }, new[] { Board.gdesc[0, 8], Board.gdesc[1, 8], Board.gdesc[2, 8], Board.gdesc[3, 8] });
		Settled();
	}

	[Fact]
	public void AMatchBesideVinesShaleAndAChomperClearsThem()
	{
		Start(9);
		// Both captured pieces must be destroyed by the line beside them.
		PieceScript[] near = Cells(1, 4, 2, 4);   // vines, shale
		Red(0, 3, 1, 3, 2, 2);
		Play.Run("swap 2 2 2 3", "wait 4");
		Assert.True(near[0] == null && near[1] == null);
		Settled();

		Start(9);
		Red(2, 5, 3, 5, 4, 4);   // a line along the chomper's top
		Play.Run("swap 4 4 4 5", "wait 4");
		Assert.Equal(0, Count(PieceColour.Chomper));
		Settled();
	}

	[Fact]
	public void AChomperLeftAloneForAMoveSwallowsANeighbour()
	{
		Start(9);
		Line(0, 1);
		// Each Line is one move away from the chomper, and the count rises from 1 to 2 and then to
		// 3.
		Assert.Equal(2, Count(PieceColour.Chomper));
		Assert.Equal(19, Board.MoveNum);
		Line(0, 1);
		Assert.Equal(3, Count(PieceColour.Chomper));
		Settled();
	}

	[Fact]
	public void CreamLosesALayerAndAStripedRowFreesACageBombMarmaladeAndPopcorn()
	{
		Start(10);
		Assert.Equal(PieceColour.CreamTwo, At(2, 2).Type);
		Red(2, 3, 2, 4, 1, 5);
		Play.Run("swap 1 5 2 5", "wait 4");
		// The column line (2,3), (2,4), (2,5) touches the cream at (2,2) and lowers it from
		// CreamTwo to CreamOne.
		Assert.Equal(PieceColour.CreamOne, At(2, 2).Type);
		Settled();

		Start(10);
		Assert.True(At(1, 7).pieceScript.isCage && At(1, 7).pieceScript.isBombPiece);
		Assert.Equal(new[] { PieceColour.Popcorn, PieceColour.Marmalade }, new[] { At(4, 7).Type, At(6, 7).Type });
		Special(3, 7, spclSta.spStaXstriped, PieceColour.Red);
		Red(3, 6, 2, 5);
		// Swapping (2,5) right makes the column (3,5), (3,6), (3,7) and fires the striped row
		// through row 7, which holds the caged bomb, the popcorn and the marmalade.
		Play.Run("swap 2 5 3 5", "wait 5");
		Assert.False(At(1, 7).pieceScript.isCage);
		Assert.True(At(1, 7).pieceScript.isBombPiece);
		Assert.Equal(7, At(1, 7).pieceScript.BombMove);   // a caged bomb counts down too
		// The popcorn becomes a colour ball and the marmalade frees a special piece.
		Assert.Equal(spclSta.spStacolor, At(4, 7).pieceScript.spcl_type);
		Assert.NotEqual(PieceColour.Marmalade, At(6, 7).Type);
		Assert.NotEqual(spclSta.spStaNormal, At(6, 7).pieceScript.spcl_type);
		Settled();
	}

	[Fact]
	public void ACageInALineOpensAndKeepsItsPiece()
	{
		Start(2);
		At(1, 1).pieceScript.isCage = true;
		PieceScript caged = At(1, 1).pieceScript;
		Line(0, 1);
		Assert.True(caged == null);
		Assert.False(At(1, 1).pieceScript.isCage);
		// The caged script is destroyed, yet a red piece without a cage stands at (1,1).
		Assert.Equal(PieceColour.Red, At(1, 1).Type);
		Settled();
	}

	[Fact]
	public void ABombCountsDownEveryMoveClearsInALineAndBlowsUpAtZero()
	{
		Start(8);
		PieceScript bomb = At(2, 3).pieceScript, other = At(5, 4).pieceScript;
		Assert.Equal(new[] { 12, 12 }, new[] { bomb.BombMove, other.BombMove });
		Line(0, 0);
		// Both bombs start at 12, and one move brings each down to 11, which the bomb's label also
		// shows.
		Assert.Equal(new[] { 11, 11 }, new[] { bomb.BombMove, other.BombMove });
		Assert.Equal("11", bomb.GetComponentInChildren<UILabel>().text);
		At(5, 4).Type = At(6, 4).Type = PieceColour.Red;
		Red(7, 5);
		int score = ScoresManager.CurrentPoints;
		Play.Run("swap 7 5 7 4", "wait 4");
		Assert.True(other == null);
		// Swapping red (7,5) up completes (5,4) to (7,4) through the bomb, which clears, and the
		// score rises by at least three normal pieces plus PointChange.
		Assert.True(ScoresManager.CurrentPoints >= score + 3 * F<int>("PointsNormal") + F<int>("PointChange"));
		Settled();

		bomb.BombMove = 1;
		Red(0, 0, 1, 0, 2, 1);
		Play.Run("swap 2 1 2 0");
		// With BombMove at 1 the next move reaches zero; polls for at most 200 frames until
		// openBombPieces is set.
		for (int i = 0; i < 200 && !F<bool>("openBombPieces"); i++) Play.Run("frames 1");
		// the blast opens as the 3x3 square round the bomb at (2,3)
		Assert.Null(At(3, 4));
		Assert.NotNull(At(4, 3));
		Assert.NotNull(At(2, 5));
		for (int i = 0; i < 20 && !Board.GamePaused; i++) Play.Run("wait 1");
		Assert.True(Board.GamePaused);
		// The blast ends the game: it is paused and the lose panel shows.
		Assert.NotNull(GameObject.Find("HexLosePanel(Clone)"));
	}

	[Fact]
	public void AMatchedQuestionMarkPieceMayTurnIntoASpecialPiece()
	{
		Start(2);
		foreach (PieceScript q in Cells(0, 1, 1, 1, 2, 2)) q.isWenhao = true;
		Line(0, 1);
		Assert.Equal(19, Board.MoveNum);
		// After Line(0, 1) at least one of (0,1), (1,1) and (2,1) holds a special piece.
		Assert.Contains(Enumerable.Range(0, 3), x => At(x, 1).pieceScript.spcl_type != spclSta.spStaNormal);
		Settled();
	}

	// A red line on the bottom row, (2,7) to (4,7), by swapping (4,6) down into it.
	static void BottomLine()
	{
		Red(2, 7, 3, 7, 4, 6);
		// Moving (4,6) down to (4,7) completes (2,7) to (4,7); each call is one move.
		Play.Run("swap 4 6 4 7", "wait 4");
	}

	[Fact]
	public void ACritterThatReachesAnExitLeavesCountsAndScores()
	{
		Start(5);
		Assert.Equal(PieceColour.hexapodPiece, At(3, 5).Type);
		Assert.Equal("0/3", Play.Text("HexOneLabel"));
		BottomLine();
		Assert.Equal(PieceColour.hexapodPiece, At(3, 6).Type);
		int before = ScoresManager.CurrentPoints;
		BottomLine();
		Assert.Equal(2, F<int>("hexapodNum"));
		Assert.Equal("1/3", Play.Text("HexOneLabel"));
		// The critter falls one cell per line cleared below it, (3,5) to (3,6), then leaves: the
		// counter is 2, the label 1/3, and the score gains at least 10000.
		Assert.True(ScoresManager.CurrentPoints >= before + 10000);
		// The count of critters left equals the count of pieces marked hascollect.
		Assert.Equal(0, Count(PieceColour.hexapodPiece) - Board.PlayingPieces.Cast<PlayingPiece>().Count(p => p != null && p.pieceScript.hascollect));
		Settled();
	}

	[Fact]
	public void NewCrittersComeOnAsTheMovesGoBy()
	{
		Start(5);
		int cap = F<int>("addHexapodCap");
		for (int i = 0; i < cap + 1; i++) Line(0, 1);
		// After addHexapodCap moves plus one, a second critter is on the board.
		Assert.Equal(2, Count(PieceColour.hexapodPiece));
		Settled();
	}

	[Fact]
	public void AWormLeavesWhenTheIceOverItIsGoneAndCounts()
	{
		Start(7);
		Assert.Equal(2, Board.wormList.Count);
		Assert.Equal("0/2", Play.Text("HexOneLabel"));
		Red(4, 2, 5, 2, 6, 3);
		Play.Run("swap 6 3 6 2", "wait 4");
		// The line (4,2), (5,2), (6,2) clears the ice over one of the two worms, which then leaves
		// and is counted.
		Assert.Equal(1, Board.wormList.Count);
		Assert.Equal("1/2", Play.Text("HexOneLabel"));
		Settled();
	}

	// ---------- 4, 5. level goals and the hand-over to the end of the level ----------

	static void Set(string field, object value)
	{
		// Instance fields only; static fields cannot be set here.
		typeof(Board).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
			| System.Reflection.BindingFlags.Public).SetValue(Board.Instance, value);
	}

	static bool HandedOver()
	{
		// Waits at most 60 seconds for the win flag or the out-of-moves panel.
		for (int i = 0; i < 60 && !Board.Instance.UIController_Game._isOverPanel && GameObject.Find("MoveOverPanel") == null; i++) Play.Run("wait 1");
		return Board.Instance.UIController_Game._isOverPanel || GameObject.Find("MoveOverPanel") != null;
	}

	// Every ice cell but those of the given cells is melted, as if cleared earlier.
	static void IceOnlyAt(params int[] xy)
	{
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				if (Board.gdesc[x, y] >= 6) Board.gdesc[x, y] = 1;
		// Ice is lowered to 1 everywhere and set back to single ice (6) only at the listed cells,
		// so one line can clear the goal.
		for (int i = 0; i < xy.Length; i += 2) Board.gdesc[xy[i], xy[i + 1]] = 6;
	}

	[Theory]
	[InlineData(2)] [InlineData(9)] [InlineData(3)] [InlineData(6)] [InlineData(5)] [InlineData(7)] [InlineData(8)]
	public void EachLevelTypeHandsOverWonOnceItsGoalIsMet(int level)
	{
		// false keeps the real targets, so adding targetScore[0] reaches the first star.
		Start(level, false);
		ScoresManager.AddPoints(Board.targetScore[0]);
		switch (Board.levelStyle)
		{
			case LevelType.number:
			case LevelType.moveOrder:
				Line(0, 1);
				break;
			case LevelType.steppass:
				Line(0, 1);
				Assert.False(Board.Instance.UIController_Game._isOverPanel);   // moves are left
				Board.MoveNum = 1;
				Line(0, 1);
				break;
			case LevelType.deletepass:
				IceOnlyAt(2, 2, 3, 2);
				Line(2, 2);
				break;
			case LevelType.occupationpass:
				// Line(2, 0) covers (2,0), (3,0) and (4,0), the three iced cells.
				IceOnlyAt(2, 0, 3, 0, 4, 0);
				Line(2, 0);
				break;
			case LevelType.collectpass:
				Set("hexapodNum", 1);   // the one on the board is the last
				BottomLine();
				BottomLine();
				break;
			case LevelType.getworm:
				Red(4, 2, 5, 2, 6, 3, 1, 5, 2, 5, 3, 6);
				// Two lines, each under one worm's ice, free both worms.
				Play.Run("swap 6 3 6 2", "wait 4", "swap 3 6 3 5", "wait 4");
				break;
		}
		Assert.True(HandedOver());
		Assert.True(F<bool>("win"));
		Assert.Empty(Engine.Errors);
	}

	[Theory]
	[InlineData(2)] [InlineData(3)] [InlineData(5)] [InlineData(7)]
	public void OutOfMovesShortOfTheGoalHandsOverLost(int level)
	{
		Start(level, false);
		Board.MoveNum = 1;
		Line(0, 1);
		Assert.True(HandedOver());
		Assert.False(F<bool>("win"));
		// One move with the goal unmet leads to the out-of-moves panel, and win stays false.
		Assert.NotNull(GameObject.Find("MoveOverPanel"));
	}

	[Fact]
	public void ATimedLevelCountsDownGainsTimeFromTimePiecesWarnsUnderTenSecondsAndEndsAtZero()
	{
		Start(4);
		UISlider bar = Play.Find<UISlider>("Time_Bar(Clone)");
		float t = F<float>("gameTimer");
		// The label shows whole seconds left, 60 minus gameTimer truncated, and the bar shows the
		// remaining fraction within 0.01.
		Assert.Equal(((int)(60 - t)).ToString(), Play.Text("TimeLabel"));
		Assert.InRange(bar.sliderValue, (60 - t) / 60 - 0.01f, (60 - t) / 60 + 0.01f);
		At(0, 1).pieceScript.isAddTime = true;
		Line(0, 1);
		// Line's four-second wait adds 4 to gameTimer and the time piece removes 5, so the timer
		// ends near t - 1.
		Assert.InRange(F<float>("gameTimer"), t + 4 - 5 - 0.2f, t + 4 - 5 + 0.2f);

		// Waits until 12 seconds are left: no warning lines show yet, and three seconds later,
		// with 9 left, both show.
		Play.Run("wait " + (int)(60 - F<float>("gameTimer") - 12));
		Assert.Null(F<GameObject>("L_timeline"));
		Play.Run("wait 3");
		Assert.NotNull(F<GameObject>("L_timeline"));
		Assert.NotNull(F<GameObject>("R_timeline"));
		Assert.True(HandedOver());
		Assert.Equal("0", Play.Text("TimeLabel"));
		Assert.True(F<float>("gameTimer") >= 60);
		Assert.Null(F<GameObject>("L_timeline"));
		// At zero the timer hands over a loss, because the far target was not reached.
		Assert.NotNull(GameObject.Find("HexLosePanel(Clone)"));   // short of the target

		Start(4, false);
		ScoresManager.AddPoints(Board.targetScore[0]);
		// With the target met and 2 seconds left, running out of time ends the level as a win.
		Set("gameTimer", 58f);
		Assert.True(HandedOver());
		Play.Run("wait 3");
		Assert.NotNull(GameObject.Find("result_Panel"));
		Assert.Null(GameObject.Find("HexLosePanel(Clone)"));
	}
}
