/*
 * Pairs a piece GameObject with its colour. Setting Piece caches its PieceScript, so Moving and
 * pieceScript need no repeated GetComponent calls.
 */
using System;
using UnityEngine;

internal class PlayingPiece
{
	internal PieceColour Type = PieceColour.Yellow;

	internal bool Active = false;

	internal bool SpecialPiece = false;

	private bool selected = false;

	private GameObject piece;

	private PieceScript ps;

	internal PlayingPiece (GameObject obj, PieceColour type)
	{
		Piece = obj;
		this.Type = type;
	}

	internal GameObject Piece {
		get {
			return this.piece;
		}
		set {
			this.piece = value;
			if (this.piece != null) {
				this.ps = this.piece.GetComponent<PieceScript> ();
			}
		}
	}

	internal bool Moving {
		get {
			return this.ps != null && this.ps.Moving;
		}
	}

	public PieceScript pieceScript {
		get {
			return this.ps;
		}
	}

	internal bool Selected {
		get {
			return this.selected;
		}
		set {
			// Selection is refused while the piece is moving, and without a GameObject the setter
			// changes nothing.
			if (this.piece != null) {
				if (this.ps.Moving) {
					this.selected = false;
				} else {
					this.selected = value;
				}
			}
		}
	}
}
