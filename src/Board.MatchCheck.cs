/*
 * Tests whether swapping two cells would line up matching pieces: in a row of four
 * (CheckTileMatchX4), or in a column of three or four (CheckTileMatchY and CheckTileMatchY4). Each
 * check refreshes the shared static intGrid from the board with FillIntGrid and swaps the two
 * cells' values only in intGrid, leaving the pieces themselves in place. It then tests every
 * window of cells that contains the destination (x2, y2). The checkType argument decides what a
 * found line does: 0 marks the pieces Selected, 2 screens out special pieces and may show a hint,
 * and any other value just reports true. The two small tween helpers at the end move body1 back
 * and forth with a ping-pong loop.
 */
using System;
using UnityEngine;

public partial class Board : MonoBehaviour
{
	/// <summary>
	/// Horizontal four-in-a-row test for moving the piece at (x1, y1) into (x2, y2). The windows
	/// are offsets 0..+3, -1..+2, -2..+1 and -3..0 from x2, tried in that order. Example with
	/// columns = 9 and x2 = 5: the first window needs 5 + 3 &lt; 9 and covers columns 5 to 8. The
	/// last needs 5 - 3 &gt;= 0 and covers columns 2 to 5.
	/// </summary>
	internal bool CheckTileMatchX4(int x1, int y1, int x2, int y2, int checkType)
	{
		bool result = false;
		// Either cell off the board gives false before intGrid is touched. Valid indices run from
		// 0 to columns - 1 and from 0 to rows - 1.
		if (x1 < 0 || x1 > Board.columns - 1 || y1 < 0 || y1 > Board.rows - 1 || x2 < 0 || x2 > Board.columns - 1 || y2 < 0 || y2 > Board.rows - 1)
		{
			return false;
		}
		// Refilling first means the swap below always starts from the current board. The swapped
		// values stay in the static grid after this method returns, so the next check relies on
		// its own FillIntGrid call.
		this.FillIntGrid();
		// A -1 in intGrid marks a cell the match logic skips, so a swap involving such a cell can
		// never count.
		if (Board.intGrid[x1, y1] == -1 || Board.intGrid[x2, y2] == -1)
		{
			return false;
		}
		// After this three-step swap, intGrid[x2, y2] holds the value that was at (x1, y1). That
		// is why the windows below compare against (x2, y2) but mark and screen PlayingPieces[x1,
		// y1], the piece that would arrive there.
		int num = Board.intGrid[x1, y1];
		Board.intGrid[x1, y1] = Board.intGrid[x2, y2];
		Board.intGrid[x2, y2] = num;
		// A destination with gdesc -1, no PlayingPieces entry, or a null Piece object returns the
		// still-false result. The null test on Piece uses Unity's overloaded != comparison.
		if (Board.gdesc[x2, y2] == -1 || Board.PlayingPieces[x2, y2] == null || !(Board.PlayingPieces[x2, y2].Piece != null))
		{
			return result;
		}
		// Window x2..x2+3. Each of the three neighbours must be usable in both intGrid and gdesc
		// and hold the same value as the swapped-in cell.
		if (x2 + 3 < Board.columns && Board.intGrid[x2 + 1, y2] != -1 && Board.intGrid[x2 + 2, y2] != -1 && Board.intGrid[x2 + 3, y2] != -1 && Board.gdesc[x2 + 1, y2] != -1 && Board.gdesc[x2 + 2, y2] != -1 && Board.gdesc[x2 + 3, y2] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2 + 1, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 + 2, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 + 3, y2])
		{
			// Once a line is found, some moving-piece types rule the whole swap out and return
			// false at once: hexapodPiece, Vines, Shale, Chomper, and any type IsCreamPiece
			// accepts. Later windows are not tried.
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			// With checkType 0 the line is only marked when none of the four pieces is Moving. If
			// checkType is 0 and any of them is moving, control falls to the else branch, which
			// returns true without marking anything.
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2 + 1, y2].Moving && !Board.PlayingPieces[x2 + 2, y2].Moving && !Board.PlayingPieces[x2 + 3, y2].Moving)
			{
				// Marks the arriving piece at (x1, y1) rather than the piece now at (x2, y2),
				// since in the swapped layout it occupies the destination. After marking, the
				// method keeps testing the remaining windows, so several overlapping lines can all
				// be marked before result is returned.
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2 + 1, y2].Selected = true;
				Board.PlayingPieces[x2 + 2, y2].Selected = true;
				Board.PlayingPieces[x2 + 3, y2].Selected = true;
				result = true;
			}
			else
			{
				// checkType 2 returns as soon as the first window matches. Cages, Chomper, Shale
				// and cream pieces on either cell make it return false.
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						// The hint is only activated once hintTimer has reached hintTime. The
						// method still returns true before that, so a caller learns a valid swap
						// exists even when no hint is shown yet.
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				// Any checkType other than 0 or 2, or a 0 blocked by a moving piece, treats the
				// found line as a plain yes.
				return true;
			}
		}
		// Window x2-1..x2+2, which needs one column to the left and two to the right. Example: x2
		// = 0 fails the x2 - 1 >= 0 test, so only the first window can match at the left edge.
		if (x2 + 2 < Board.columns && x2 - 1 >= 0 && Board.intGrid[x2 + 1, y2] != -1 && Board.intGrid[x2 + 2, y2] != -1 && Board.intGrid[x2 - 1, y2] != -1 && Board.gdesc[x2 + 1, y2] != -1 && Board.gdesc[x2 + 2, y2] != -1 && Board.gdesc[x2 - 1, y2] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2 + 1, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 + 2, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 - 1, y2])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2 + 1, y2].Moving && !Board.PlayingPieces[x2 + 2, y2].Moving && !Board.PlayingPieces[x2 - 1, y2].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2 + 1, y2].Selected = true;
				Board.PlayingPieces[x2 + 2, y2].Selected = true;
				Board.PlayingPieces[x2 - 1, y2].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window x2-2..x2+1, which needs two columns to the left and one to the right of the
		// destination.
		if (x2 + 1 < Board.columns && x2 - 2 >= 0 && Board.intGrid[x2 + 1, y2] != -1 && Board.intGrid[x2 - 2, y2] != -1 && Board.intGrid[x2 - 1, y2] != -1 && Board.gdesc[x2 + 1, y2] != -1 && Board.gdesc[x2 - 2, y2] != -1 && Board.gdesc[x2 - 1, y2] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2 + 1, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 - 2, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 - 1, y2])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2 + 1, y2].Moving && !Board.PlayingPieces[x2 - 2, y2].Moving && !Board.PlayingPieces[x2 - 1, y2].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2 + 1, y2].Selected = true;
				Board.PlayingPieces[x2 - 2, y2].Selected = true;
				Board.PlayingPieces[x2 - 1, y2].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window x2-3..x2, the line that ends at the destination. Only the upper bound on x2 - 3
		// is tested, since x2 itself was range-checked on entry.
		if (x2 - 3 >= 0 && Board.intGrid[x2 - 1, y2] != -1 && Board.intGrid[x2 - 2, y2] != -1 && Board.intGrid[x2 - 3, y2] != -1 && Board.gdesc[x2 - 1, y2] != -1 && Board.gdesc[x2 - 2, y2] != -1 && Board.gdesc[x2 - 3, y2] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2 - 1, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 - 2, y2] && Board.intGrid[x2, y2] == Board.intGrid[x2 - 3, y2])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2 - 1, y2].Moving && !Board.PlayingPieces[x2 - 2, y2].Moving && !Board.PlayingPieces[x2 - 3, y2].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2 - 1, y2].Selected = true;
				Board.PlayingPieces[x2 - 2, y2].Selected = true;
				Board.PlayingPieces[x2 - 3, y2].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Reaches here with true only when checkType 0 marked at least one window. Otherwise no
		// window matched, or the destination had no piece.
		return result;
	}
	/// <summary>
	/// Single-cell entry point that passes the same coordinates as both source and destination, so
	/// the swap in intGrid changes nothing. The board is tested as it stands. isMatch4 selects the
	/// four-cell column test instead of the three-cell one.
	/// </summary>
	internal bool CheckTileMatchY(int x, int y, int justCheck)
	{
		if (!this.isMatch4)
		{
			return this.CheckTileMatchY(x, y, x, y, justCheck);
		}
		return this.CheckTileMatchY4(x, y, x, y, justCheck);
	}
	/// <summary>
	/// Vertical three-in-a-row version of the same swap test. The windows are offsets 0..+2, -1..+1
	/// and -2..0 along y from y2. Screening, marking and hint handling follow the same checkType
	/// rules as CheckTileMatchX4.
	/// </summary>
	internal bool CheckTileMatchY(int x1, int y1, int x2, int y2, int checkType)
	{
		bool result = false;
		if (x1 < 0 || x1 > Board.columns - 1 || y1 < 0 || y1 > Board.rows - 1 || x2 < 0 || x2 > Board.columns - 1 || y2 < 0 || y2 > Board.rows - 1)
		{
			return false;
		}
		this.FillIntGrid();
		if (Board.intGrid[x1, y1] == -1 || Board.intGrid[x2, y2] == -1)
		{
			return false;
		}
		int num = Board.intGrid[x1, y1];
		Board.intGrid[x1, y1] = Board.intGrid[x2, y2];
		Board.intGrid[x2, y2] = num;
		if (Board.gdesc[x2, y2] == -1 || Board.PlayingPieces[x2, y2] == null || !(Board.PlayingPieces[x2, y2].Piece != null))
		{
			return result;
		}
		// Window y2..y2+2. Example with rows = 8 and y2 = 6: 6 + 2 < 8 fails, so only the windows
		// reaching downward in index can match.
		if (y2 + 2 < Board.rows && Board.intGrid[x2, y2 + 1] != -1 && Board.intGrid[x2, y2 + 2] != -1 && Board.gdesc[x2, y2 + 1] != -1 && Board.gdesc[x2, y2 + 2] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 2])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			// Three pieces are marked here: the arriving piece from (x1, y1) and the two
			// neighbours in the column.
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 + 1].Moving && !Board.PlayingPieces[x2, y2 + 2].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 + 1].Selected = true;
				Board.PlayingPieces[x2, y2 + 2].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window y2-1..y2+1, centred on the destination. It needs a row on each side, so it never
		// matches on the first or last row.
		if (y2 + 1 < Board.rows && y2 - 1 >= 0 && Board.intGrid[x2, y2 + 1] != -1 && Board.intGrid[x2, y2 - 1] != -1 && Board.gdesc[x2, y2 + 1] != -1 && Board.gdesc[x2, y2 - 1] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 1])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 + 1].Moving && !Board.PlayingPieces[x2, y2 - 1].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 + 1].Selected = true;
				Board.PlayingPieces[x2, y2 - 1].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window y2-2..y2, the line that ends at the destination row.
		if (y2 - 2 >= 0 && Board.intGrid[x2, y2 - 1] != -1 && Board.intGrid[x2, y2 - 2] != -1 && Board.gdesc[x2, y2 - 1] != -1 && Board.gdesc[x2, y2 - 2] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 2])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 - 1].Moving && !Board.PlayingPieces[x2, y2 - 2].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 - 1].Selected = true;
				Board.PlayingPieces[x2, y2 - 2].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// True only if checkType 0 marked a line; every early return above has already handled the
		// other outcomes.
		return result;
	}
	/// <summary>
	/// Column four-in-a-row variant, reached from the single-cell CheckTileMatchY when isMatch4 is
	/// set. It tries offsets 0..+3, -1..+2, -2..+1 and -3..0 along y. Example with rows = 9 and y2
	/// = 2: the first window covers rows 2 to 5, and the last fails because 2 - 3 &lt; 0.
	/// </summary>
	internal bool CheckTileMatchY4(int x1, int y1, int x2, int y2, int checkType)
	{
		bool result = false;
		if (x1 < 0 || x1 > Board.columns - 1 || y1 < 0 || y1 > Board.rows - 1 || x2 < 0 || x2 > Board.columns - 1 || y2 < 0 || y2 > Board.rows - 1)
		{
			return false;
		}
		this.FillIntGrid();
		if (Board.intGrid[x1, y1] == -1 || Board.intGrid[x2, y2] == -1)
		{
			return false;
		}
		int num = Board.intGrid[x1, y1];
		Board.intGrid[x1, y1] = Board.intGrid[x2, y2];
		Board.intGrid[x2, y2] = num;
		if (Board.gdesc[x2, y2] == -1 || Board.PlayingPieces[x2, y2] == null || !(Board.PlayingPieces[x2, y2].Piece != null))
		{
			return result;
		}
		// Window y2..y2+3. All three neighbours must be usable in intGrid and gdesc and equal to
		// the swapped-in value.
		if (y2 + 3 < Board.rows && Board.intGrid[x2, y2 + 1] != -1 && Board.intGrid[x2, y2 + 2] != -1 && Board.intGrid[x2, y2 + 3] != -1 && Board.gdesc[x2, y2 + 1] != -1 && Board.gdesc[x2, y2 + 2] != -1 && Board.gdesc[x2, y2 + 3] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 2] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 3])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 + 1].Moving && !Board.PlayingPieces[x2, y2 + 2].Moving && !Board.PlayingPieces[x2, y2 + 3].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 + 1].Selected = true;
				Board.PlayingPieces[x2, y2 + 2].Selected = true;
				Board.PlayingPieces[x2, y2 + 3].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window y2-1..y2+2, which needs one row below index y2 and two above it.
		if (y2 + 2 < Board.rows && y2 - 1 >= 0 && Board.intGrid[x2, y2 + 1] != -1 && Board.intGrid[x2, y2 + 2] != -1 && Board.intGrid[x2, y2 - 1] != -1 && Board.gdesc[x2, y2 + 1] != -1 && Board.gdesc[x2, y2 + 2] != -1 && Board.gdesc[x2, y2 - 1] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 2] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 1])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 + 1].Moving && !Board.PlayingPieces[x2, y2 + 2].Moving && !Board.PlayingPieces[x2, y2 - 1].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 + 1].Selected = true;
				Board.PlayingPieces[x2, y2 + 2].Selected = true;
				Board.PlayingPieces[x2, y2 - 1].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window y2-2..y2+1, which needs two rows below index y2 and one above it.
		if (y2 + 1 < Board.rows && y2 - 2 >= 0 && Board.intGrid[x2, y2 + 1] != -1 && Board.intGrid[x2, y2 - 2] != -1 && Board.intGrid[x2, y2 - 1] != -1 && Board.gdesc[x2, y2 + 1] != -1 && Board.gdesc[x2, y2 - 2] != -1 && Board.gdesc[x2, y2 - 1] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 + 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 2] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 1])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 + 1].Moving && !Board.PlayingPieces[x2, y2 - 2].Moving && !Board.PlayingPieces[x2, y2 - 1].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 + 1].Selected = true;
				Board.PlayingPieces[x2, y2 - 2].Selected = true;
				Board.PlayingPieces[x2, y2 - 1].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// Window y2-3..y2, the four-cell line that ends at the destination.
		if (y2 - 3 >= 0 && Board.intGrid[x2, y2 - 1] != -1 && Board.intGrid[x2, y2 - 2] != -1 && Board.intGrid[x2, y2 - 3] != -1 && Board.gdesc[x2, y2 - 1] != -1 && Board.gdesc[x2, y2 - 2] != -1 && Board.gdesc[x2, y2 - 3] != -1 && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 1] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 2] && Board.intGrid[x2, y2] == Board.intGrid[x2, y2 - 3])
		{
			if (Board.PlayingPieces[x1, y1].Type == PieceColour.hexapodPiece || Board.PlayingPieces[x1, y1].Type == PieceColour.Vines || Board.PlayingPieces[x1, y1].Type == PieceColour.Shale || this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) || Board.PlayingPieces[x1, y1].Type == PieceColour.Chomper)
			{
				return false;
			}
			if (checkType == 0 && !Board.PlayingPieces[x1, y1].Moving && !Board.PlayingPieces[x2, y2 - 1].Moving && !Board.PlayingPieces[x2, y2 - 2].Moving && !Board.PlayingPieces[x2, y2 - 3].Moving)
			{
				Board.PlayingPieces[x1, y1].Selected = true;
				Board.PlayingPieces[x2, y2 - 1].Selected = true;
				Board.PlayingPieces[x2, y2 - 2].Selected = true;
				Board.PlayingPieces[x2, y2 - 3].Selected = true;
				result = true;
			}
			else
			{
				if (checkType == 2)
				{
					if (!Board.PlayingPieces[x1, y1].pieceScript.isCage && !Board.PlayingPieces[x2, y2].pieceScript.isCage && Board.PlayingPieces[x1, y1].Type != PieceColour.Chomper && Board.PlayingPieces[x2, y2].Type != PieceColour.Chomper && Board.PlayingPieces[x1, y1].Type != PieceColour.Shale && Board.PlayingPieces[x2, y2].Type != PieceColour.Shale && !this.IsCreamPiece(Board.PlayingPieces[x1, y1].Type) && !this.IsCreamPiece(Board.PlayingPieces[x2, y2].Type))
					{
						if (this.hintTimer >= this.hintTime)
						{
							this.ActivateHint(x1, y1, x2, y2);
						}
						return true;
					}
					return false;
				}
				return true;
			}
		}
		// As in the other checks, a true result here means checkType 0 selected at least one
		// four-cell line.
		return result;
	}
	/// <summary>
	/// Starts an endless linear ping-pong tween of body1's position, taking 0.7 seconds each way.
	/// The arguments are passed as name/value pairs in the iTween style.
	/// </summary>
	private void rotatin()
	{
		float addX = 0f;
		float addY = 0f;
		// A UI factor above 1 shifts the target. Example: the base target (-1.2, -37.3, -13)
		// becomes (-1.7, -36.5, -13).
		if (myglobal.mUIFactorOriginal > 1f)
		{
			addX = 0.5f;
			addY = 0.8f;
		}
		GSTweenExtends.MoveTo(this.body1, "position", new Vector3(-1.2f - addX, -37.3f + addY, -13f), "time", 0.7f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
	}
	/// <summary>
	/// Same ping-pong tween of body1, with a different target that only shifts along y.
	/// </summary>
	private void rotatin_two()
	{
		float addY = 0f;
		if (myglobal.mUIFactorOriginal > 1f)
		{
			addY = 1.8f;
		}
		// With a UI factor above 1 the target y drops by 1.8, from -50.3 to -52.1; x and z stay at
		// 1.5 and -13.
		GSTweenExtends.MoveTo(this.body1, "position", new Vector3(1.5f, -50.3f - addY, -13f), "time", 0.7f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
	}
}
