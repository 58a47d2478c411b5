/*
 * Exercises the match board of scene 2: level setup, swaps, refills, cascades, special pieces,
 * shuffling, hints, touch input and the tutorial. Helpers read Board.PlayingPieces directly and
 * recolour pieces in place. Play.Run waits then let the running game react, so the game's own
 * match and fall logic sees each forced layout on the following frames. Start and FindSwap are
 * shared with the end-of-level and advert tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
	// Starts level N at the game scene, dismisses the goal banner and lets the board settle.
	internal static void Start(int level)
	{
		// Scene 2 is the board scene; the three-second wait lets the level build before BarPanel
		// can be clicked.
		Play.Start(2, level);
		Play.Run("wait 3", "click BarPanel", "wait 2");
	}

	/// <summary>
	/// Null for a cell that has no piece, such as a hole whose gdesc is -1.
	/// </summary>
	static PlayingPiece At(int x, int y) { return Board.PlayingPieces[x, y]; }

	/// <summary>
	/// Caged pieces, shale, chompers and cream types are left out so the swap search only tries
	/// pieces a player could move.
	/// </summary>
	static bool Movable(PlayingPiece p)
	{
		return p != null && !p.pieceScript.isCage && p.Type != PieceColour.Shale && p.Type != PieceColour.Chomper && !Board.Instance.IsCreamPiece(p.Type);
	}

	// A swap of two neighbours that makes a line, as the game's own match check sees it.
	internal static int[] FindSwap()
	{
		// Each cell is paired only with its right (1,0) and lower (0,1) neighbour, so every
		// adjacent pair is tried exactly once. The match checks are asked in both directions
		// because the swap can complete a line through either piece. The result is {x, y, x2, y2},
		// or null when no pair would match.
		Board b = Board.Instance;
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				foreach (int[] d in new[] { new[] { 1, 0 }, new[] { 0, 1 } })
				{
					int x2 = x + d[0], y2 = y + d[1];
					if (x2 >= Board.columns || y2 >= Board.rows || !Movable(At(x, y)) || !Movable(At(x2, y2))) continue;
					if (b.CheckTileMatchX(x, y, x2, y2, 1) || b.CheckTileMatchY(x, y, x2, y2, 1) || b.CheckTileMatchX(x2, y2, x, y, 1) || b.CheckTileMatchY(x2, y2, x, y, 1))
						return new[] { x, y, x2, y2 };
				}
		return null;
	}

	/// <summary>
	/// Uses the board's own line check at every cell without a swap, so it is true only if a line
	/// is already lying on the board.
	/// </summary>
	static bool AnyLine()
	{
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				if (Board.Instance.CheckTileMatchX(x, y, 1) || Board.Instance.CheckTileMatchY(x, y, 1)) return true;
		return false;
	}

	/// <summary>
	/// Cells with gdesc -1 are outside the grid and may stay empty; every other cell must hold a
	/// piece.
	/// </summary>
	static bool Full()
	{
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				if (Board.gdesc[x, y] != -1 && At(x, y) == null) return false;
		return true;
	}

	// Colours every piece by (x + b*y) % 5, which leaves no line and no swap that makes one; with a
	// spare move, (6,0) and (6,1) swapped line up red at the top, so the board does not shuffle.
	static void Colour(int b = 1, bool spare = true)
	{
		// With b = 1, row 0 reads colours 0,1,2,3,4,0,1,2 and row 1 reads 1,2,3,4,0,1,2,3, so
		// neighbours always differ; b = 2 shifts each row by two instead. Cells without a piece
		// are skipped.
		for (int x = 0; x < Board.columns; x++)
			for (int y = 0; y < Board.rows; y++)
				if (At(x, y) != null) At(x, y).Type = (PieceColour)((x + b * y) % 5);
		if (spare) At(5, 0).Type = At(6, 1).Type = PieceColour.Red;
	}

	[Theory]
	[InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)]
	[InlineData(6)] [InlineData(7)] [InlineData(8)] [InlineData(9)] [InlineData(10)]
	public void EveryLevelBuildsWithoutAReadyLineAndShowsItsHud(int level)
	{
		// The banner is not dismissed yet, so the HUD is checked while BarPanel still shows.
		Play.Start(2, level);
		Play.Run("wait 3");
		Assert.True(Full());
		Assert.False(AnyLine());
		Assert.Equal("0", Play.Text("ScoreLabel"));
		Assert.NotNull(GameObject.Find("BarPanel"));
		// Timed levels show a 60-second clock in place of the move count.
		if (Board.levelStyle == LevelType.timepass) Assert.Equal("60", Play.Text("TimeLabel"));
		else Assert.Equal(Board.MoveNum.ToString(), Play.Text("MoveNum"));
		Assert.Equal(0f, GameObject.Find("ScorePanel").GetComponentsInChildren<UISlider>()[0].sliderValue);
		Play.Run("click BarPanel", "wait 2");
		Assert.Null(GameObject.Find("BarPanel"));
		// Engine.Errors collects errors logged while the game runs; it must stay empty.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelFilesPlaceTilesColoursAndObstacles()
	{
		Play.Start(2, 3);
		Play.Run("wait 2");
		Assert.Equal(8, Board.columns);
		Assert.Equal(LevelType.deletepass, Board.levelStyle);
		// The index i covers the 8x8 grid as (i % 8, i / 8); gdesc values of 6 and above are ice,
		// so 16 cells start iced.
		Assert.Equal(16, Enumerable.Range(0, 64).Count(i => Board.gdesc[i % 8, i / 8] >= 6));
		Assert.Equal(new[] { 800, 1600, 2400 }, Board.targetScore);
		// Type values below 5 are the five plain colours, so no obstacle starts on level 3.
		Assert.True(Enumerable.Range(0, 64).All(i => (int)At(i % 8, i / 8).Type < 5));
		Assert.Equal("800", Play.Text("Move_Target_Label"));

		Play.Start(2, 9);
		Play.Run("wait 2");
		Assert.Equal(new[] { PieceColour.Vines, PieceColour.Shale, PieceColour.Vines }, new[] { At(1, 4).Type, At(2, 4).Type, At(3, 4).Type });
		Assert.Equal(PieceColour.Chomper, At(3, 6).Type);

		Play.Start(2, 10);
		Play.Run("wait 2");
		// A gdesc of -1 marks a hole, and no piece is placed there.
		Assert.Equal(-1, Board.gdesc[3, 4]);
		Assert.Null(At(3, 4));
		Assert.Equal(TileType.Stone, At(0, 8).pieceScript.currentStrenght);
	}

	[Fact]
	public void SwapThatMatchesClearsScoresRefillsAndSpendsAMove()
	{
		Start(2);
		int[] s = FindSwap();
		PieceScript moved = At(s[0], s[1]).pieceScript;
		Play.Run("swap " + string.Join(" ", s), "wait 3");
		// Level 2 starts with 20 moves, so one matching swap leaves 19, and a line scores at least
		// 60.
		Assert.Equal(19, Board.MoveNum);
		Assert.True(ScoresManager.CurrentPoints >= 60);
		Assert.Equal(ScoresManager.CurrentPoints.ToString(), Play.Text("ScoreLabel"));
		Assert.Equal("19", Play.Text("MoveNum"));
		Assert.True(Full());
		Assert.False(AnyLine());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SwapThatMatchesNothingGoesBackAndCostsNoMove()
	{
		Start(2);
		// After Colour, (3,3) and (4,3) hold colours 1 and 2 and swapping them makes no line, so
		// the game must swap them back.
		Colour();
		PieceScript a = At(3, 3).pieceScript, b = At(4, 3).pieceScript;
		Vector3 pa = a.transform.position;
		Play.Run("swap 3 3 4 3", "wait 1");
		Assert.Same(a, At(3, 3).pieceScript);
		Assert.Same(b, At(4, 3).pieceScript);
		// Comparing the world position shows the piece has moved back on screen, not only in the
		// array.
		Assert.Equal(pa, a.transform.position);
		Assert.Equal(20, Board.MoveNum);
		Assert.Equal(0, ScoresManager.CurrentPoints);
	}

	[Fact]
	public void ClearedCellsTakeThePiecesAboveAndTheCellBelowAHoleFillsThroughIt()
	{
		Start(10);
		Colour(2);
		// column 3 has a hole at row 4: row 5 is filled from row 3 (movefrom Jump)
		PieceScript above = At(3, 3).pieceScript, top = At(3, 2).pieceScript;
		// Yellow across (2,5), (3,5) and (4,5) forms a line that clears by itself on the next
		// frames, with no swap and no move spent.
		foreach (int x in new[] { 2, 3, 4 }) At(x, 5).Type = PieceColour.Yellow;
		Play.Run("wait 3");
		Assert.Same(above, At(3, 5).pieceScript);
		Assert.Same(top, At(3, 3).pieceScript);
		Assert.Equal(GridPositions.GetVector(3, 5), (Vector2)above.transform.position);
		Assert.True(Full());
		// A single three-piece line with no cascade scores exactly 60.
		Assert.Equal(60, ScoresManager.CurrentPoints);
	}

	[Fact]
	public void ACascadeCountsAsAChainAndScoresDouble()
	{
		Start(2);
		Colour();
		// column 0 rows 5-7 clear; the piece from row 4 lands in row 7 beside two of its colour
		At(0, 5).Type = At(0, 6).Type = At(0, 7).Type = PieceColour.Blue;
		At(0, 4).Type = At(1, 7).Type = At(2, 7).Type = PieceColour.Red;
		Play.Run("wait 3");
		// The first line scores 60, and the cascade line counts as a chain and scores twice 60, so
		// the total is at least 180.
		Assert.True(ScoresManager.CurrentPoints >= 60 + 2 * 60);
		Assert.True(Full());
	}

	[Fact]
	public void ALineOfFourLeavesAStripedPieceWhereThePlayerMoved()
	{
		Start(2);
		Colour();
		// Blue at (0,7), (1,7) and (3,7) leaves a gap at (2,7); swapping blue (2,6) down fills it
		// to make four, and the special piece stays at (2,7), where the moved piece landed.
		foreach (int x in new[] { 0, 1, 3 }) At(x, 7).Type = PieceColour.Blue;
		At(2, 6).Type = PieceColour.Blue;
		Play.Run("swap 2 6 2 7", "wait 3");
		Assert.Equal(19, Board.MoveNum);
		PieceScript s = At(2, 7).pieceScript;
		Assert.Equal(PieceColour.Blue, At(2, 7).Type);
		Assert.Equal(spclSta.spStaYstriped, s.spcl_type);
	}

	[Fact]
	public void AColourBallSwappedWithAPieceClearsEveryPieceOfThatColour()
	{
		Start(2);
		Colour();
		At(3, 3).Type = PieceColour.Special;
		At(3, 3).pieceScript.spcl_type = spclSta.spTypecolor;
		// Every orange piece is recorded before the swap; (3,3) is made a colour ball by setting
		// both its Type and its spcl_type.
		var orange = Enumerable.Range(0, 64).Select(i => At(i % 8, i / 8)).Where(p => p.Type == PieceColour.Orange).Select(p => p.pieceScript).ToList();
		Play.Run("swap 3 3 4 3", "wait 4");
		Assert.Equal(19, Board.MoveNum);
		// Unity's overloaded == reports a destroyed object as null, so each recorded piece must
		// have been destroyed.
		Assert.All(orange, p => Assert.True(p == null));
		Assert.True(ScoresManager.CurrentPoints >= 60 * orange.Count);
		Assert.True(Full());
	}

	[Fact]
	public void NoSwapLeftShufflesTheBoard()
	{
		Start(2);
		// Without the spare red pair no swap matches, so the game must shuffle, and the shuffle
		// does not cost a move.
		Colour(1, false);
		Assert.Null(FindSwap());
		Play.Run("wait 3");
		Assert.NotNull(FindSwap());
		Assert.True(Full());
		Assert.Equal(20, Board.MoveNum);
	}

	[Fact]
	public void WaitingShowsAHintOnASwapThatMatches()
	{
		Start(2);
		int frames = 0;
		while (frames++ < 30 * 15 && !Enumerable.Range(0, 64).Any(i => At(i % 8, i / 8).pieceScript.Hinted)) Play.Run("frames 1");
		var hinted = Enumerable.Range(0, 64).Where(i => At(i % 8, i / 8).pieceScript.Hinted).ToArray();
		// The hint marks exactly two pieces at Manhattan distance 1, and swapping them must spend
		// a move.
		Assert.Equal(2, hinted.Length);
		int x1 = hinted[0] % 8, y1 = hinted[0] / 8, x2 = hinted[1] % 8, y2 = hinted[1] / 8;
		Assert.Equal(1, System.Math.Abs(x1 - x2) + System.Math.Abs(y1 - y2));
		Play.Run("swap " + x1 + " " + y1 + " " + x2 + " " + y2, "wait 3");
		Assert.Equal(19, Board.MoveNum);
	}

	[Fact]
	public void ATapSelectsTheCellUnderTheFinger()
	{
		Start(2);
		foreach (int[] c in new[] { new[] { 0, 0 }, new[] { 7, 0 }, new[] { 2, 6 }, new[] { 7, 7 } })
		{
			Vector2 w = GridPositions.GetVector(c[0], c[1]);
			// A touch at a cell's world centre, converted to screen space, begins for one frame
			// and is then removed; after it, ActivePiece must be that cell. The four cells cover
			// two corners, an inner cell and the far corner.
			Input.Touches.Add(new Touch { position = Camera.main.WorldToScreenPoint(new Vector3(w.x, w.y, 0)), phase = TouchPhase.Began, tapCount = 1 });
			Play.Run("frames 1");
			Input.Touches.Clear();
			Play.Run("frames 1");
			Assert.Equal(c[0], Board.ActivePiece.x);
			Assert.Equal(c[1], Board.ActivePiece.y);
		}
	}

	[Fact]
	public void TutorialStepsThroughItsThreeScriptedMoves()
	{
		Start(1);
		Assert.True(GameObject.Find("teach_bg").activeSelf);
		Assert.Equal(new[] { "4,4", "5,4" }, Free());
		// (0,0) and (1,0) are not among the tutorial's free cells, so this swap is refused and
		// level 1 keeps its 6 moves.
		Play.Run("swap 0 0 1 0", "wait 1");
		Assert.Equal(6, Board.MoveNum);
		Play.Run("swap 4 4 5 4", "wait 3");
		Assert.Equal(5, Board.MoveNum);
		Assert.Equal(new[] { "2,0", "2,1" }, Free());
		Play.Run("swap 2 1 2 0", "wait 3");
		Assert.Equal(4, Board.MoveNum);
		Assert.Equal(new[] { "3,4", "3,5" }, Free());
		Play.Run("swap 3 4 3 5", "wait 3");
		Assert.Equal(3, Board.MoveNum);
		// After the third scripted move the tutorial overlay is gone and stopPanel shows; closing
		// it leaves the striped piece made by the last step and the bomb button usable.
		Assert.Null(GameObject.Find("teach_bg"));
		Assert.NotNull(GameObject.Find("stopPanel"));
		Play.Run("click stopButton", "wait 3");
		Assert.Null(GameObject.Find("stopPanel"));
		Assert.Equal(spclSta.spStaYstriped, At(3, 5).pieceScript.spcl_type);
		Assert.True(Full());
		Assert.True(Play.Find<Collider>("BombButton").enabled);
		Assert.Empty(Engine.Errors);
	}

	// The cells whose pieces the player may drag.
	static string[] Free()
	{
		// Lists the cells whose dragflag is false, ordered by column and then row, as "x,y"
		// strings.
		return Enumerable.Range(0, 64).Select(i => new { x = i % 8, y = i / 8 }).Where(c => !At(c.x, c.y).pieceScript.dragflag)
			.OrderBy(c => c.x).ThenBy(c => c.y).Select(c => c.x + "," + c.y).ToArray();
	}

	[Fact]
	public void TutorialStepWaitsWhileACascadeEmptiesItsCells()
	{
		Start(1);
		Play.Run("swap 4 4 5 4");
		// Polls for at most 60 frames until slideDownsta reads 1, so the line below is set while
		// pieces are still falling.
		for (int i = 0; i < 60 && Board.Instance.slideDownsta != 1; i++) Play.Run("frames 1");
		// while column 5 still falls, a line through (2,1), a cell the next step uses, clears
		foreach (int y in new[] { 1, 2, 3 }) At(2, y).Type = PieceColour.Blue;
		Play.Run("wait 3");
		Assert.True(Full());
		Assert.Empty(Engine.Errors);
		// The next step still frees the same two cells, so the tutorial waited for the cascade to
		// end instead of losing its step.
		Assert.Equal(new[] { "2,0", "2,1" }, Free());
	}
}
