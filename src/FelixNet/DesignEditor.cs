/*
 * Builds a design-time editor for a RapidLayoutPanel. It mirrors the panel's layout on an editing
 * board: each control becomes a ComponentPiece and each guide a BarPiece, and their rim and side
 * pieces sit on a connection layer. Justify groups become JustifyPiece objects on an alignment
 * layer. Board clicks and selection go to the connection popup editor, and property edits run
 * inside PropertyUpdater transactions. updateHelix reruns the helix layout at the panel's display
 * size, then refreshes piece boxes, justify pieces and the board, with board listener notification
 * suspended around each batch. The change counter starts at one in the constructor and drops back
 * when Initialize finishes, so IsInChange is true during setup.
 */
using System;
using Drasalix.RapidLayout;
using Drasalix.RapidLayout.DesignHelper;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Diagnostics.CodeAnalysis;
using System.Collections;

using drasalix.felix;
using drasalix.helix;
using drasalix.chess;
using drasalix.helix.core;
using drasalix.helix.net;
using drasalix.chess.geom;

using java.util;

using ArrayList = System.Collections.ArrayList;
using Point = System.Drawing.Point;
using GeomPoint = drasalix.chess.geom.Point;
using HorizontalAlignment = Drasalix.RapidLayout.HorizontalAlignment;

namespace Drasalix.FelixNet {
	public class DesignEditor : BoardDesigner, EditorInterface {
		/// <summary>
		/// Holds the four layers added in SetupBoard; batch edits suspend its listeners and call
		/// informListeners afterwards.
		/// </summary>
		Board board = new Board();
		/// <summary>
		/// Only the bodies of component pieces live here; their rim and four side pieces go on
		/// connectionLayer.
		/// </summary>
		BoardLayer componentLayer = new BoardLayer(new LinkedListPieceStore());
		ArrayList barPieces = new ArrayList();
		/// <summary>
		/// List order matters: getTopPiece returns the last piece in this list that contains a
		/// point.
		/// </summary>
		ArrayList componentPieces = new ArrayList();
		/// <summary>
		/// Rebuilt from the helix's justify groups by updateJustify whenever justifyDirty is set.
		/// </summary>
		ArrayList justifyPieces = new ArrayList();
		/// <summary>
		/// Added to the board in SetupBoard, but this class puts no pieces on it and gives it no
		/// inset transform.
		/// </summary>
		BoardLayer borderLayer = new BoardLayer(new LinkedListPieceStore());
		/// <summary>
		/// Holds bar bodies plus the rim and side pieces of both bars and components.
		/// </summary>
		BoardLayer connectionLayer = new BoardLayer(new LinkedListPieceStore());
		BoardLayer alignmentLayer = new BoardLayer(new LinkedListPieceStore());
		protected ConnectionPopupEditor connectionEditor = new ConnectionPopupEditor();
		Helix helix;
		HelixBuilder builder;
		/// <summary>
		/// Starting at -1 while the insets start at 0 makes the first updateBorder see a change and
		/// install a translate(0,0) transform on the three translated layers.
		/// </summary>
		int lastInsetX = -1;
		int lastInsetY = -1;
		/// <summary>
		/// Cached error lists; null means stale. clearErrors resets both after every layout, and
		/// the getters fill them lazily.
		/// </summary>
		Vector horizontalErrors = null;
		Vector verticalErrors = null;
		PropertyUpdater propertyUpdater;
		/// <summary>
		/// Set by refreshJustify; the next updateJustify rebuilds all justify pieces instead of
		/// only updating them.
		/// </summary>
		bool justifyDirty;
		/// <summary>
		/// Offset of the panel inside the behavior service's adorner window, set by UpdateInsets.
		/// </summary>
		int insetX;
		int insetY;
		/// <summary>
		/// Nesting counter read by IsInChange; StartChange and EndChange must be paired.
		/// </summary>
		int inChangeCount;

		/// <summary>
		/// While true, every updateHelix overload returns without laying out.
		/// </summary>
		protected bool loadingOrUnloading = true;

		protected static Drasalix.License.DrasalixLicense license;

		/// <summary>
		/// True only once the static license field has been assigned.
		/// </summary>
		protected bool IsLicensed {
			get {
				return license != null;
			}
		}

		internal PropertyUpdater PropertyUpdater {
			get { return propertyUpdater; }
		}

		/// <summary>
		/// StartChange here raises the counter to one; Initialize's EndChange brings it back to
		/// zero, so IsInChange is true until initialization completes.
		/// </summary>
		public DesignEditor() {
			propertyUpdater = new PropertyUpdater(this);
			StartChange();
		}

		public void StartChange() {
			inChangeCount++;
		}

		/// <summary>
		/// No floor is kept, so an unpaired call drives the counter below zero and IsInChange then
		/// reports false.
		/// </summary>
		public void EndChange() {
			inChangeCount--;
		}

		public void SuspendListeners() {
			board.suspendInformingListeners();
		}

		public void InformListeners() {
			board.informListeners();
		}

		/// <summary>
		/// Passes -1 to informListeners, unlike InformListeners; addComponent uses the same -1
		/// form.
		/// </summary>
		public void InformListenersNoCatchup() {
			board.informListeners(-1);
		}

		public bool IsInChange() {
			return inChangeCount>0;
		}

		/// <summary>
		/// updateBorder runs before the layers are attached, then the layers are added in fixed
		/// order and the board is set last, so the view sees a fully built board.
		/// </summary>
		private void SetupBoard() {
			setDoubleBuffering(false);
			setBackground(Colors.background());
			connectionEditor.setEditor(this);
			updateBorder();
			setTransform(new AffineTransform());
			enterSelectMode();
			board.addLayer(componentLayer);
			board.addLayer(borderLayer);
			board.addLayer(connectionLayer);
			board.addLayer(alignmentLayer);
			setBoard(board);
		}

		private bool inClearDesignerSelection;

		/// <summary>
		/// The base designer is initialized first so Control and the designer services are
		/// available. The builder wraps the helix returned by GetHelix, and EndChange balances the
		/// constructor's StartChange.
		/// </summary>
		public override void Initialize(IComponent component) {
			base.Initialize(component);
			helix = GetHelix();
			builder = new HelixBuilder(helix);
			SetupBoard();
			Control.LocationChanged += new EventHandler(Control_LocationChanged);

			EndChange();
		}

		/// <summary>
		/// Example: if the panel sits at (12, 30) in the adorner window while the insets are (0,
		/// 0), the insets become (12, 30) and updateBorder translates the layers by that amount. An
		/// unchanged position does nothing.
		/// </summary>
		protected override void UpdateInsets() {
			Point parentInScreen = BehaviorService.ControlToAdornerWindow(Control);
			BehaviorService.ControlRectInAdornerWindow(Control);
			if (insetX!=parentInScreen.X || insetY!=parentInScreen.Y) {
				insetX = parentInScreen.X;
				insetY = parentInScreen.Y;
				updateBorder();
			}
		}

		void Control_LocationChanged(object sender, EventArgs e) {
		}

		public virtual Helix GetHelix() {
			return null;
		}

		/// <summary>
		/// Builds a new aligner holding both controls and registers it with the panel. Any
		/// direction other than horizontal is treated as vertical.
		/// </summary>
		public void newJustifyGroup(HComponent component1, HComponent component2, int direction) {
			if (direction==AnchorDirection.HORIZONTAL) {
				HorizontalAligner aligner = new HorizontalAligner(HorizontalAlignment.DEFAULT);
				aligner.Controls.Add(component1.get());
				aligner.Controls.Add(component2.get());
				Panel.HorizontalAligners.Add(aligner);
			} else {
				VerticalAligner aligner = new VerticalAligner(VerticalAlignment.DEFAULT);
				aligner.Controls.Add(component1.get());
				aligner.Controls.Add(component2.get());
				Panel.VerticalAligners.Add(aligner);
			}
		}

		/// <summary>
		/// Finds the aligner through component1's width connection (horizontal) or height
		/// connection (vertical) and adds component2 to it.
		/// </summary>
		public void addToJustifyGroup(HComponent component1, HComponent component2, int direction) {
			if (direction==AnchorDirection.HORIZONTAL) {
				Aligner aligner = HelixDesignHelper.GetAligner(Panel.GetConnections(component1.get()).Width);
				aligner.Controls.Add(component2.get());
			} else {
				Aligner aligner = HelixDesignHelper.GetAligner(Panel.GetConnections(component1.get()).Height);
				aligner.Controls.Add(component2.get());
			}
		}

		/// <summary>
		/// Example: with two controls in a group, removing one leaves one. Unless keepIfOne is set,
		/// that last control is cleared too and justify pieces are marked for rebuild. A group left
		/// with zero or with two or more controls keeps its members.
		/// </summary>
		public void removeFromJustifyGroup(HComponent component, int direction, bool keepIfOne) {
			if (direction==AnchorDirection.HORIZONTAL) {
				Aligner aligner = HelixDesignHelper.GetAligner(Panel.GetConnections(component.get()).Width);
				if (aligner != null) {
					aligner.Controls.Remove(component.get());
					if (aligner.Controls.Count == 1 && !keepIfOne) {
						aligner.Controls.Clear();
						refreshJustify();
					}
				}
			} else {
				Aligner aligner = HelixDesignHelper.GetAligner(Panel.GetConnections(component.get()).Height);
				if (aligner != null) {
					aligner.Controls.Remove(component.get());
					if (aligner.Controls.Count == 1 && !keepIfOne) {
						aligner.Controls.Clear();
						refreshJustify();
					}
				}
			}
		}

		/// <summary>
		/// The bar piece is created (body on the connection layer, entry in barPieces), its sides
		/// are added, and it replaces the current selection before listeners are told.
		/// </summary>
		public void addBar(Guide guide) {
			board.suspendInformingListeners();
			HelixBar bar = HelixDesignHelper.GetProxy(guide);
			BarPiece piece = createBarPiece(bar);
			addCreatedBarPiece(piece);
			board.clearSelection();
			piece.select();
			board.informListeners();
		}

		public void addComponent(HComponent component) {
			addComponent(component, false);
		}

		public void OnPaintBackground(PaintEventArgs e) {
		}

		/// <summary>
		/// Listeners stay suspended while the body, rim and sides are added. When select is true,
		/// the new piece replaces the selection.
		/// </summary>
		public void addComponent(HComponent component, bool select) {
			board.suspendInformingListeners();
			ComponentPiece piece = createComponentPiece(component);
			addCreatedComponentPiece(piece);
			if (select) {
				board.clearSelection();
				piece.select();
			}
			board.informListeners(-1);
		}

		/// <summary>
		/// Each board selection change, single or set, reruns selectionChanged so the popup editor
		/// and justify visibility follow the board.
		/// </summary>
		public override void boardDeselectPiece(Piece piece) {
			base.boardDeselectPiece(piece);
			selectionChanged();
		}

		public override void boardDeselectPieces(PieceSet pieceSet) {
			base.boardDeselectPieces(pieceSet);
			selectionChanged();
		}

		public override void boardSelectPiece(Piece piece) {
			base.boardSelectPiece(piece);
			selectionChanged();
		}

		public override void boardSelectPieces(PieceSet pieceSet) {
			base.boardSelectPieces(pieceSet);
			selectionChanged();
		}

		/// <summary>
		/// Deselects component pieces only; selected bar pieces stay selected.
		/// </summary>
		public void clearSelection() {
			foreach (ComponentPiece piece in componentPieces) {
				piece.deselect();
			}
		}

		/// <summary>
		/// The flag makes a nested call, made while the selection service is being cleared, return
		/// at once.
		/// </summary>
		public void clearDesignerSelection() {
			if (inClearDesignerSelection)
				return;

			inClearDesignerSelection = true;

			GetSelectionService().SetSelectedComponents(new ArrayList());

			inClearDesignerSelection = false;
		}

		/// <summary>
		/// Selects in the designer the guide behind this bar's proxy object, found through its bar
		/// piece.
		/// </summary>
		public void designerSelectBar(HelixBar bar) {
			GuideProxy barProxy = (GuideProxy)getBarPiece(bar).getConnectedObject().getObject();
			ArrayList controls = new ArrayList();
			controls.Add(barProxy.getGuide());
			GetSelectionService().SetSelectedComponents(controls);
		}

		protected ISelectionService GetSelectionService() {
			return (ISelectionService)GetService(typeof(ISelectionService));
		}

		/// <summary>
		/// Returns "Unknown" when no DTE service is available.
		/// </summary>
		protected string GetEdition() {
			EnvDTE.DTE dte = (EnvDTE.DTE)GetService(typeof(EnvDTE.DTE));
			if (dte==null)
				return "Unknown";
			return dte.Edition;
		}

		internal IComponentChangeService GetComponentChangeService() {
			return (IComponentChangeService)GetService(typeof(IComponentChangeService));
		}

		/// <summary>
		/// Unwraps connected object, then HelixComponent, then HComponent, to reach the Windows
		/// Forms control.
		/// </summary>
		public Control getControl(ConnectedObject connectedObject) {
			HelixComponent hc = (HelixComponent) connectedObject.getObject();
			return ((HComponent)hc.getObject()).get();
		}

		/// <summary>
		/// The inherited down flag is forced to true while the designer selection is emptied, then
		/// restored to its earlier value.
		/// </summary>
		public void deselectRootEditor() {
			bool saveDown = down;
			down = true;
			ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			selectionService.SetSelectedComponents(new ArrayList());
			down = saveDown;
		}

		/// <summary>
		/// Matches by reference, and every piece whose control is the given item gets selected.
		/// </summary>
		public void selectControl(Control selectedItem) {
			foreach (ComponentPiece piece in componentPieces) {
				ConnectedObject connObj = piece.getConnectedObject();
				Control control = getControl(connObj);
				if (control==selectedItem)
					piece.select();
			}
		}

		/// <summary>
		/// Removes every piece from its layer, justify pieces included, and starts a fresh empty
		/// helix and builder.
		/// </summary>
		private void clearLayout() {
			foreach (ComponentPiece compPiece in componentPieces) {
				connectionLayer.removePiece(compPiece.getRim());
				connectionLayer.removePiece(compPiece.getLeft());
				connectionLayer.removePiece(compPiece.getRight());
				connectionLayer.removePiece(compPiece.getTop());
				connectionLayer.removePiece(compPiece.getBottom());
				componentLayer.removePiece(compPiece);
			}
			componentPieces.Clear();
			foreach (BarPiece barPiece in barPieces) {
				connectionLayer.removePiece(barPiece.getLeft());
				connectionLayer.removePiece(barPiece.getRight());
				connectionLayer.removePiece(barPiece.getTop());
				connectionLayer.removePiece(barPiece.getBottom());
				connectionLayer.removePiece(barPiece);
			}
			barPieces.Clear();
			foreach (JustifyPiece justifyPiece in justifyPieces) {
				alignmentLayer.removePiece(justifyPiece);
			}
			// The lists are emptied above, so no piece still refers to the old helix's connected
			// objects.
			helix = new Helix();
			builder = new HelixBuilder(helix);
			justifyPieces = new ArrayList();
		}

		/// <summary>
		/// The bar body was already added by createBarPiece; its box is updated first, then its
		/// four side pieces join the connection layer.
		/// </summary>
		private void addCreatedBarPiece(BarPiece piece) {
			piece.updateBox();
			connectionLayer.addPiece(piece.getLeft());
			connectionLayer.addPiece(piece.getRight());
			connectionLayer.addPiece(piece.getTop());
			connectionLayer.addPiece(piece.getBottom());
		}

		private BarPiece createBarPiece(HelixBar bar) {
			ConnectedObject connectedObject = helix.getConnectedObject(bar);
			BarPiece barPiece = new BarPiece(connectedObject, this);
			connectionLayer.addPiece(barPiece);
			barPieces.Add(barPiece);
			return barPiece;
		}

		/// <summary>
		/// Adds the rim and four side pieces; the body was added to componentLayer by
		/// createComponentPiece.
		/// </summary>
		private void addCreatedComponentPiece(ComponentPiece piece) {
			connectionLayer.addPiece(piece.getRim());
			connectionLayer.addPiece(piece.getLeft());
			connectionLayer.addPiece(piece.getRight());
			connectionLayer.addPiece(piece.getTop());
			connectionLayer.addPiece(piece.getBottom());
		}

		/// <summary>
		/// Moves each piece bound to the connected object to the location the helix object reports.
		/// Component and bar pieces are both searched; no match means no change.
		/// </summary>
		internal void FixLocation(ConnectedObject connectedObject) {
			foreach (ComponentPiece piece in componentPieces) {
				if (piece.getConnectedObject()==connectedObject) {
					HelixComponent component = (HelixComponent)connectedObject.getObject();
					Point location = component.getLocation();
					piece.dragToLocation(location.X, location.Y);
				}
			}
			foreach (BarPiece piece in barPieces) {
				if (piece.getConnectedObject()==connectedObject) {
					Point location = piece.getBar().getLocation();
					piece.dragToLocation(location.X, location.Y);
				}
			}
		}

		/// <summary>
		/// Resizes only component pieces, using the helix component's location and size together.
		/// </summary>
		internal void FixSize(ConnectedObject connectedObject) {
			foreach (ComponentPiece piece in componentPieces) {
				if (piece.getConnectedObject()==connectedObject) {
					HelixComponent component = (HelixComponent)connectedObject.getObject();
					Point location = component.getLocation();
					Size size = component.getSize();
					piece.dragBox(location.X, location.Y, size.Width, size.Height);
				}
			}
		}

		/// <summary>
		/// The connected object comes from the current helix, so pieces must be recreated after
		/// clearLayout replaces it.
		/// </summary>
		private ComponentPiece createComponentPiece(HComponent component) {
			ConnectedObject connectedObject = helix.getConnectedObject(component);
			ComponentPiece componentPiece = new ComponentPiece(connectedObject, this);
			componentLayer.addPiece(componentPiece);
			componentPieces.Add(componentPiece);
			return componentPiece;
		}

		/// <summary>
		/// Reads the designer's Locked property through TypeDescriptor and casts the value to bool.
		/// </summary>
		public bool isLocked(Component component) {
			PropertyDescriptor pDesc = TypeDescriptor.GetProperties(component)["Locked"];
			return (bool)pDesc.GetValue(component);
		}

		public void setLocked(Component component, bool value) {
			PropertyDescriptor pDesc = TypeDescriptor.GetProperties(component)["Locked"];
			pDesc.SetValue(component, value);
		}

		/// <summary>
		/// Removes the rim, sides and body, then drops the piece from componentPieces. Unlike
		/// removeBarPiece it does not mark justify pieces dirty; deleteSelected does that
		/// afterwards.
		/// </summary>
		public void removePiece(ComponentPiece piece) {
			connectionLayer.removePiece(piece.getRim());
			connectionLayer.removePiece(piece.getLeft());
			connectionLayer.removePiece(piece.getRight());
			connectionLayer.removePiece(piece.getTop());
			connectionLayer.removePiece(piece.getBottom());
			componentLayer.removePiece(piece);
			componentPieces.Remove(piece);
		}

		/// <summary>
		/// Removes each selected component or bar piece, skipping other piece types, then marks
		/// justify pieces for rebuild.
		/// </summary>
		public void deleteSelected() {
			PieceSet pieceSet = board.getSelection();
			PieceSetIterator iterator = pieceSet.iterator();
			while (iterator.hasNext()) {
				object entity = iterator.next();
				if (entity is ComponentPiece) {
					removePiece((ComponentPiece)entity);
				} else if (entity is BarPiece) {
					removeBarPiece((BarPiece)entity);
				}
			}
			refreshJustify();
		}

		public void removeBarPiece(BarPiece piece) {
			connectionLayer.removePiece(piece.getLeft());
			connectionLayer.removePiece(piece.getRight());
			connectionLayer.removePiece(piece.getTop());
			connectionLayer.removePiece(piece.getBottom());
			connectionLayer.removePiece(piece);
			barPieces.Remove(piece);
			refreshJustify();
		}

		/// <summary>
		/// Viewable size is the panel's client area, layout size is its display rectangle (what the
		/// helix lays out into), and adorned size is its full outer size.
		/// </summary>
		public int getViewableWidth() {
			return Panel.ClientSize.Width;
		}

		public int getViewableHeight() {
			return Panel.ClientSize.Height;
		}

		public int getLayoutWidth() {
			return Panel.DisplayRectangle.Width;
		}

		public int getLayoutHeight() {
			return Panel.DisplayRectangle.Height;
		}

		public int getAdornedWidth() {
			return Panel.Size.Width;
		}

		public int getAdornedHeight() {
			return Panel.Size.Height;
		}

		/// <summary>
		/// AutoScrollPosition is zero or negative once the panel has been scrolled.
		/// </summary>
		public int getScrollPositionX() {
			return Panel.AutoScrollPosition.X;
		}

		public int getScrollPositionY() {
			return Panel.AutoScrollPosition.Y;
		}

		/// <summary>
		/// Example: form client width 300, control Left 20 and Right 296. Since 300 &lt; 296 + 8,
		/// the result is 300 - 20 + 8 = 288. Otherwise it is the control width plus 4.
		/// </summary>
		public int getOuterBorderRight() {
			Size outerSize = formSize();
			if (outerSize.Width < Control.Right + 8) {
				return formSize().Width - Control.Left + 8;
			} else {
				return Control.Size.Width + 4;
			}
		}

		/// <summary>
		/// Same rule vertically: when the control's bottom plus 8 exceeds the form height, the form
		/// height minus Top plus 8 is returned, otherwise the height plus 4.
		/// </summary>
		public int getOuterBorderBottom() {
			Size outerSize = formSize();
			if (outerSize.Height < Control.Bottom + 8) {
				return formSize().Height - Control.Top + 8;
			} else {
				return Control.Height + 4;
			}
		}

		/// <summary>
		/// Picks the nearer edge of the viewable area on the side's axis. Example: x = 50 in a
		/// width of 200 gives 50 &lt; 150, so LEFT. Ties go to RIGHT or BOTTOM.
		/// </summary>
		public int getBorderSide(int side, GeomPoint point) {
			if (side==BoardSide.LEFT || side==BoardSide.RIGHT) {
				int distanceToLeft = point.x;
				int distanceToRight = getViewableWidth()-point.x;
				if (distanceToLeft < distanceToRight)
					return BoardSide.LEFT;
				else
					return BoardSide.RIGHT;
			} else {
				int distanceToBottom = getViewableHeight()-point.y;
				int distanceToTop = point.y;
				if (distanceToTop < distanceToBottom)
					return BoardSide.TOP;
				else
					return BoardSide.BOTTOM;
			}
		}

		public HelixBuilder getBuilder() {
			return builder;
		}

		private static bool isHorizontal(int side) {
			return side==BoardSide.LEFT || side ==BoardSide.RIGHT;
		}

		/// <summary>
		/// Component pieces are considered only when exclude is itself a component piece, so a null
		/// exclude searches bars alone. Bars count only when their orientation differs from the
		/// side's. The result is null if the nearest piece is farther than either viewable edge.
		/// Example: side LEFT, x = 40, width 300, nearest at 55 gives 55 &gt; 40, so null.
		/// </summary>
		public Piece getClosestPiece(Piece exclude, int side, GeomPoint point) {
			Piece closestPiece = null;
			int closestDistance = int.MaxValue;
			if (exclude is ComponentPiece) {
				foreach (ComponentPiece piece in componentPieces) {
					if (exclude != piece) {
						int distance = getDistance(piece.getBoundingBox(), point);
						if (distance < closestDistance) {
							closestDistance = distance;
							closestPiece = piece;
						}
					}
				}
			}
			foreach (BarPiece piece in barPieces) {
				if (exclude != piece && piece.isHorizontal()!=isHorizontal(side)) {
				   int distance = getDistance(piece.getBoundingBox(), point);
				   if (distance < closestDistance) {
					   closestDistance = distance;
					   closestPiece = piece;
				   }
				}
			}
			if (isHorizontal(side)) {
				if (closestDistance > point.x || closestDistance > getViewableWidth()-point.x)
					return null;
			} else {
				if (closestDistance > getViewableHeight()-point.y || closestDistance > point.y)
					return null;
			}
			return closestPiece;
		}

		/// <summary>
		/// Returns the smallest distance to the rectangle's four edge segments, truncated to int. A
		/// point inside the rectangle measures to its nearest edge, not zero.
		/// </summary>
		private int getDistance(Rectangle2D rectangle, GeomPoint point) {
			Line2D line = new Line2D.Double(rectangle.getX(), rectangle.getY(), rectangle.getX(), rectangle.getY()+rectangle.getHeight());
			double distance = line.ptSegDist(point);
			line = new Line2D.Double(rectangle.getX(), rectangle.getY(), rectangle.getX()+rectangle.getWidth(), rectangle.getY());
			distance = System.Math.Min(distance, line.ptSegDist(point));
			line = new Line2D.Double(rectangle.getX(), rectangle.getY()+rectangle.getHeight(), rectangle.getX()+rectangle.getWidth(), rectangle.getY()+rectangle.getHeight());
			distance = System.Math.Min(distance, line.ptSegDist(point));
			line = new Line2D.Double(rectangle.getX()+rectangle.getWidth(), rectangle.getY(), rectangle.getX()+rectangle.getWidth(), rectangle.getY()+rectangle.getHeight());
			distance = System.Math.Min(distance, line.ptSegDist(point));
			return (int)distance;
		}

		public int getEditSide() {
			return connectionEditor.getEditSide();
		}

		public Helix getHelix() {
			return helix;
		}

		/// <summary>
		/// Scans the whole list, so the last-added piece containing the point wins, or null when
		/// none does.
		/// </summary>
		public ComponentPiece getTopPiece(GeomPoint point) {
			ComponentPiece result = null;
			foreach (ComponentPiece piece in componentPieces) {
				if (piece.getBoundingBox().contains(point)) {
					result = piece;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first piece whose control is the same instance, or null.
		/// </summary>
		public ComponentPiece getComponentPiece(Control control) {
			foreach (ComponentPiece piece in componentPieces) {
				HelixComponent helixComponent = (HelixComponent)piece.getConnectedObject().getObject();
				Control helixControl = ((HComponent)helixComponent.getObject()).get();
				if (helixControl == control) {
					return piece;
				}
			}
			return null;
		}

		public BarPiece getBarPiece(HelixBar bar) {
			foreach (BarPiece piece in barPieces) {
				if (piece.getBar() == bar) {
					return piece;
				}
			}
			return null;
		}

		/// <summary>
		/// Listeners stay suspended while everything is cleared, justify pieces are marked dirty
		/// and the empty helix is laid out.
		/// </summary>
		public void newLayout() {
			board.suspendInformingListeners();
			clearLayout();
			refreshJustify();
			updateHelix();
			board.informListeners();
		}

		public void pack() {
			helix.getPreferredSize();
			updateHelix();
		}

		/// <summary>
		/// Only sets a flag; the rebuild happens in the next updateJustify.
		/// </summary>
		public void refreshJustify() {
			justifyDirty = true;
		}

		public void selectionChanged() {
			ArrayList connectedObjects = new ArrayList();
			PieceSet selectedPieces = board.getSelection();
			int count = 0;
			ComponentPiece component = null;
			PieceSetIterator iterator = selectedPieces.iterator();
			while (iterator.hasNext()) {
				object entity = iterator.next();
				if (entity is ComponentPiece) {
					count++;
					if (component==null) {
						component = (ComponentPiece)entity;
					}
				}
			}
			if (count==1) {
				component.getConnectedObject().getObject().getObject();
			}
			// Only components whose rim is selected contribute objects and justify groups. Each
			// selected bar contributes its connected object.
			Set justifyGroups = new HashSet();
			iterator = selectedPieces.iterator();
			while (iterator.hasNext()) {
				object entity = iterator.next();
				if (entity is ComponentPiece) {
					component = (ComponentPiece)entity;
					if (component.getRim().isSelected()) {
						ConnectedObject connectedObject = component.getConnectedObject();
						connectedObjects.Add(connectedObject);
						justifyGroups.add(connectedObject.getInternalConnection(AnchorDirection.HORIZONTAL).getJustifyGroup());
						justifyGroups.add(connectedObject.getInternalConnection(AnchorDirection.VERTICAL).getJustifyGroup());
					}
				} else if (entity is BarPiece) {
					BarPiece piece = (BarPiece)entity;
					ConnectedObject connectedObject = piece.getConnectedObject();
					connectedObjects.Add(connectedObject);
				}
			}
			connectionEditor.setEditingObjects(connectedObjects);
			// A justify piece is shown only when its group belongs to a rim-selected component, so
			// an empty selection hides all of them.
			foreach (JustifyPiece justifyPiece in justifyPieces) {
				if (justifyGroups.contains(justifyPiece.getJustifyGroup())) {
					justifyPiece.show();
				} else {
					justifyPiece.hide();
				}
			}
		}

		/// <summary>
		/// Invalidating the panel repaints it with the newly selected side.
		/// </summary>
		public void selectSide(ComponentPiece piece, int side) {
			connectionEditor.selectSide(piece.getConnectedObject(), side);
			Panel.Invalidate();
		}

		protected override void ClearPopups() {
			connectionEditor.ClearPopups();
		}

		protected virtual void showTasks(Point point) {
		}

		/// <summary>
		/// Board coordinates are truncated to int and converted to screen coordinates relative to
		/// the panel.
		/// </summary>
		public void menuClicked(GeomPoint point) {
			Point screenPoint = Control.PointToScreen(new Point((int)point.getX(), (int)point.getY()));
			showTasks(screenPoint);
		}

		public void sideClicked(ComponentPiece piece, int side, GeomPoint point) {
			Point screenPoint = Control.PointToScreen(new Point((int)point.getX(), (int)point.getY()));
			connectionEditor.sideClicked(piece.getConnectedObject(), side, screenPoint);
		}

		/// <summary>
		/// Returns the root's bottom-right corner in screen coordinates. When the root is neither a
		/// Form nor a Control, it falls back to (10, 10).
		/// </summary>
		public Point GetOuterScreen() {
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			Point outer = new Point(10, 10);
			if (host.RootComponent is Form) {
				Form rootForm = (Form) host.RootComponent;
				outer = rootForm.PointToScreen(new Point(rootForm.ClientSize.Width, rootForm.ClientSize.Height));
			} else if (host.RootComponent is Control) {
				Control control = (Control) host.RootComponent;
				outer = control.PointToScreen(new Point(control.Width, control.Height));
			}
			return outer;
		}

		public void sideClicked(BarPiece piece, int side, GeomPoint point) {
			Point screenPoint = Control.PointToScreen(new Point((int)point.getX(), (int)point.getY()));
			connectionEditor.sideClicked(piece.getConnectedObject(), side, screenPoint);
		}

		public void justifyGroupClicked(JustifyGroup group, GeomPoint point) {
			Point screenPoint = Control.PointToScreen(new Point((int)point.getX(), (int)point.getY()));
			connectionEditor.justifyGroupClicked(group, screenPoint);
		}

		public void selectSide(BarPiece piece, int side) {
			connectionEditor.selectSide(piece.getConnectedObject(), side);
			Panel.Invalidate();
		}

		public void setConnectionEditor(ConnectionEditor connectionEditor) {
		}

		/// <summary>
		/// View listening is suspended for the update. The inset transform is rebuilt only when the
		/// insets changed, but every piece box is refreshed on each call.
		/// </summary>
		private void updateBorder() {
			boardView.boardSuspendListening();
			if (lastInsetX != insetX || lastInsetY != insetY) {
				AffineTransform transform = new AffineTransform();
				transform.translate(insetX, insetY);
				componentLayer.setAdditionalTransform(new BoardTransform(transform));
				connectionLayer.setAdditionalTransform(new BoardTransform(transform));
				alignmentLayer.setAdditionalTransform(new BoardTransform(transform));
				lastInsetX = insetX;
				lastInsetY = insetY;
			}
			foreach (ComponentPiece piece in componentPieces) {
				piece.updateBox();
			}
			foreach (BarPiece piece in barPieces) {
				piece.updateBox();
			}
			boardView.boardUnsuspendListening();
		}

		public void updateConnectionDisplay() {
			connectionEditor.updateConnectionDisplay();
		}

		public RapidLayoutPanel Panel {
			get { return (RapidLayoutPanel) Control; }
		}

		
		public void updateControlConnections(Control control) {
			//after a lot of experimenting, it seems like this is necessary
			//to update the connections.
			PropertyDescriptor locationDescriptor = TypeDescriptor.GetProperties(control)["Location"];
			// The values are written through property descriptors rather than the control's own
			// setters; the control ends at (0, 0) with size 10 by 10.
			locationDescriptor.SetValue(control, new Point(0, 0));
			PropertyDescriptor sizeDescriptor = TypeDescriptor.GetProperties(control)["Size"];
			sizeDescriptor.SetValue(control, new Size(10, 10));
		}

		/// <summary>
		/// The root's client size for a Form, its full size for any other Control, and otherwise 10
		/// by 10.
		/// </summary>
		public Size formSize() {
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host.RootComponent is Form) {
				Form rootForm = (Form) host.RootComponent;
				return rootForm.ClientSize;
			} else if (host.RootComponent is Control) {
				Control rootControl = (Control) host.RootComponent;
				return rootControl.Size;
			} else {
				return new Size(10, 10);
			}
		}

		/// <summary>
		/// Opens a named transaction and records the control's size before the edit; it pairs with
		/// endTransaction, which marks the control changed and closes the transaction.
		/// </summary>
		public void startTransaction(String transactionName, HComponent component) {
			PropertyUpdater.StartTransaction(transactionName);
			propertyUpdater.ControlSizeSet(component.get());
		}

		public void endTransaction(HComponent component) {
			PropertyUpdater.Changed(component.get());
			PropertyUpdater.EndTransaction();
		}

		/// <summary>
		/// Bar variant of the same pairing, keyed by the bar's connected object instead of a
		/// control.
		/// </summary>
		public void startTransaction(String transactionName, BarPiece barPiece) {
			PropertyUpdater.StartTransaction(transactionName);
			PropertyUpdater.ControlSizeSet(barPiece.getConnectedObject());
		}

		public void endTransaction(BarPiece barPiece) {
			PropertyUpdater.Changed(barPiece.getConnectedObject());
			PropertyUpdater.EndTransaction();
		}

		public void cancelTransaction(String reason) {
			PropertyUpdater.CancelTransaction(reason);
		}

		/// <summary>
		/// Pairs with endAlignerTransaction, which checks aligner controls and reports the aligner
		/// change before closing.
		/// </summary>
		public void startAlignerTransaction(String transactionName) {
			PropertyUpdater.StartTransaction(transactionName);
			PropertyUpdater.ChangingAligners();
		}

		public void endAlignerTransaction() {
			PropertyUpdater.CheckChangingAlignerControls();
			PropertyUpdater.ChangedAligners();
			PropertyUpdater.EndTransaction();
		}

		/// <summary>
		/// Skipped while loading or unloading. StartChange and EndChange bracket the work, so the
		/// counter balances even when no designer host exists. With an edit side set, each selected
		/// piece's external piece on that side is copied if reversible before layout. After layout,
		/// boxes, justify pieces and the board are refreshed, cached errors are dropped and
		/// listeners told.
		/// </summary>
		public void updateHelix() {
			if (loadingOrUnloading)
				return;
			StartChange();

			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null) {
				board.suspendInformingListeners();
				setBackground(Colors.background());

				int side = connectionEditor.getEditSide();
				if (side != BoardSide.NONE) {
					PieceSet pieceSet = board.getSelection();
					PieceSetIterator iterator = pieceSet.iterator();
					while (iterator.hasNext()) {
						object entity = iterator.next();
						if (entity is ComponentPiece) {
							ComponentPiece piece = (ComponentPiece)entity;
							ExternalPiece externalPiece = piece.getExternalPiece(side);
							if (externalPiece != null) {
								externalPiece.copyIfReversible();
							}
						} else if (entity is BarPiece) {
							BarPiece piece = (BarPiece) entity;
							BarExternalPiece externalPiece = piece.getBarExternalPiece(side);
							if (externalPiece != null) {
								externalPiece.copyIfReversible();
							}
						}
					}
				}
				helix.layout(new Size(getLayoutWidth(), getLayoutHeight()));
				updateBorder();
				updateJustify();
				board.reconfigure();
				clearErrors();

				board.informListeners();
			}
			EndChange();
		}

		/// <summary>
		/// Runs the helix layout alone, without refreshing pieces, justify pieces or the board.
		/// </summary>
		protected void DoLayout() {
			helix.layout(new Size(getLayoutWidth(), getLayoutHeight()));
		}

		private void clearErrors() {
			horizontalErrors = null;
			verticalErrors = null;
		}

		/// <summary>
		/// Copies in enumeration order into a java.util.Vector.
		/// </summary>
		public static Vector toVector(ICollection collection) {
			Vector v = new Vector();
			IEnumerator e = collection.GetEnumerator();
			while (e.MoveNext()) {
				v.add(e.Current);
			}
			return v;
		}

		/// <summary>
		/// Filled from the helix on first request after each layout; clearErrors resets it.
		/// </summary>
		public Vector getHorizontalErrors() {
			if (horizontalErrors == null) {
				horizontalErrors = toVector(helix.getHorizontalErrors());
			}
			return horizontalErrors;
		}

		public Vector getVerticalErrors() {
			if (verticalErrors == null) {
				verticalErrors = toVector(helix.getVerticalErrors());
			}
			return verticalErrors;
		}

		/// <summary>
		/// Holds the given component while laying out. Unlike the no-argument overload it skips the
		/// host check, the change counter and the edit-side copy.
		/// </summary>
		public void updateHelix(HComponent component) {
			if (loadingOrUnloading)
				return;
			board.suspendInformingListeners();
			helix.layoutWithHold(new Size(getLayoutWidth(), getLayoutHeight()), component);
			updateBorder();
			updateJustify();
			clearErrors();
			board.reconfigure();
			board.informListeners();
		}

		/// <summary>
		/// Same as the component overload, holding the given bar.
		/// </summary>
		public void updateHelix(HelixBar bar) {
			if (loadingOrUnloading)
				return;
			board.suspendInformingListeners();
			helix.layoutWithHold(new Size(getLayoutWidth(), getLayoutHeight()), bar);
			updateBorder();
			updateJustify();
			clearErrors();
			board.reconfigure();
			board.informListeners();
		}

		/// <summary>
		/// When dirty, all justify pieces are replaced by new ones built from the helix's current
		/// groups. Otherwise the existing pieces are only updated in place.
		/// </summary>
		public void updateJustify() {
			HelixAccess access = new HelixAccess(helix);
			if (justifyDirty) {
				foreach (JustifyPiece justifyPiece in justifyPieces) {
					alignmentLayer.removePiece(justifyPiece);
				}
				justifyPieces.Clear();
				Iterator groupIterator = toVector(access.getJustifyGroups()).iterator();
				while (groupIterator.hasNext()) {
					JustifyGroup justifyGroup = (JustifyGroup)groupIterator.next();
					JustifyPiece justifyPiece = new JustifyPiece(justifyGroup, this);
					justifyPiece.update();
					alignmentLayer.addPiece(justifyPiece);
					justifyPieces.Add(justifyPiece);
				}
				justifyDirty = false;
			} else {
				foreach (JustifyPiece justifyPiece in justifyPieces) {
					justifyPiece.update();
				}
			}
		}
	}
}
