/*
 * Declares what the board pieces need from the editor that hosts them. This covers the scroll
 * offset and layout size for converting between layout and panel coordinates, the last layout's
 * errors, hit-testing across pieces, selection and click routing, undoable transactions,
 * justify-group edits, and relayout after a change. The shown callers open a change with a start
 * call and close it with the matching end call, and ConnectionPiece and Rim call cancelTransaction
 * when a HelixRuntimeException is thrown.
 */
using System;
using System.ComponentModel;
using drasalix.chess;
using drasalix.helix;
using drasalix.helix.core;
using drasalix.helix.net;
using java.util;
using GeomPoint = drasalix.chess.geom.Point;

namespace drasalix.felix {
	/// <summary>
	/// What the pieces call on the connection editor that shows them (DesignEditor).
	/// </summary>
	public interface EditorInterface {
		HelixBuilder getBuilder();
		/// <summary>
		/// Pieces add these to layout coordinates to draw, and subtract them from pointer positions
		/// before storing.
		/// </summary>
		int getScrollPositionX();
		int getScrollPositionY();
		int getLayoutWidth();
		int getLayoutHeight();
		int getEditSide();
		/// <summary>
		/// Connections the last layout could not hold; either may be null, which
		/// ConnectionStyle.isError treats as no errors.
		/// </summary>
		Vector getHorizontalErrors();
		Vector getVerticalErrors();
		bool isLocked(Component component);

		Piece getClosestPiece(Piece exclude, int side, GeomPoint point);
		int getBorderSide(int side, GeomPoint point);
		ComponentPiece getTopPiece(GeomPoint point);

		void selectSide(ComponentPiece piece, int side);
		void selectSide(BarPiece piece, int side);
		void sideClicked(ComponentPiece piece, int side, GeomPoint point);
		void sideClicked(BarPiece piece, int side, GeomPoint point);
		void justifyGroupClicked(JustifyGroup group, GeomPoint point);
		void designerSelectBar(HelixBar bar);
		void updateConnectionDisplay();

		void startTransaction(String transactionName, HComponent component);
		void endTransaction(HComponent component);
		void startTransaction(String transactionName, BarPiece barPiece);
		void endTransaction(BarPiece barPiece);
		void cancelTransaction(String reason);
		void startAlignerTransaction(String transactionName);
		void endAlignerTransaction();

		void newJustifyGroup(HComponent component1, HComponent component2, int direction);
		void addToJustifyGroup(HComponent component1, HComponent component2, int direction);
		void removeFromJustifyGroup(HComponent component, int direction, bool keepIfOne);
		void refreshJustify();

		void updateHelix();
		void updateHelix(HComponent component);
		void updateHelix(HelixBar bar);
	}
}
