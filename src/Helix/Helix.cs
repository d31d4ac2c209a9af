using System;
using System.Collections;
using System.Drawing;
using drasalix.helix.core;
using drasalix.helix.net;

namespace drasalix.helix {
	/// <summary>
	/// A layout: the connected objects (components and bars), their connections and justify
	/// groups. layout(size) places every object, each axis on its own; the connections that could
	/// not hold are the errors of that axis.
	/// </summary>
	public class Helix {
		ArrayList objects = new ArrayList();
		ArrayList groups = new ArrayList();
		ArrayList horizontalErrors = new ArrayList();
		ArrayList verticalErrors = new ArrayList();

		public Helix() {
		}

		/// <summary>
		/// Finds the component's object, or adds one.
		/// </summary>
		public ConnectedObject getConnectedObject(HComponent component) {
			ConnectedObject connectedObject = find(component);
			if (connectedObject == null) {
				connectedObject = new ConnectedObject(new HelixComponent(component));
				objects.Add(connectedObject);
			}
			return connectedObject;
		}

		public ConnectedObject getConnectedObject(HelixBar bar) {
			ConnectedObject connectedObject = find(bar);
			if (connectedObject == null) {
				connectedObject = new ConnectedObject(bar);
				objects.Add(connectedObject);
			}
			return connectedObject;
		}

		/// <summary>
		/// The object of an HComponent or a HelixBar, or null when it has none.
		/// </summary>
		public ConnectedObject find(object component) {
			foreach (ConnectedObject connectedObject in objects) {
				HelixObject helixObject = connectedObject.getObject();
				if (helixObject == component || (helixObject is HelixComponent && helixObject.getObject().Equals(component))) {
					return connectedObject;
				}
			}
			return null;
		}

		/// <summary>
		/// Takes the object out of the helix and its justify groups; every connection to it is
		/// tied to the border on its own side instead, keeping its kind.
		/// </summary>
		public void remove(ConnectedObject removed) {
			objects.Remove(removed);
			foreach (JustifyGroup group in groups) {
				group.remove(removed);
			}
			foreach (ConnectedObject connectedObject in objects) {
				for (int side = 0; side < 4; side++) {
					ExternalConnection connection = connectedObject.getExternalConnection(side);
					if (connection.getConnectToObject() == removed) {
						connection.connectToBorder(side);
					}
				}
			}
		}

		public JustifyGroup newJustifyGroup(int direction, int type) {
			JustifyGroup group = new JustifyGroup(direction, type);
			groups.Add(group);
			return group;
		}

		public void removeJustifyGroup(JustifyGroup group) {
			group.clear();
			groups.Remove(group);
		}

		internal ICollection getGroups() {
			return groups;
		}

		public void layout(Size size) {
			place(size, null);
		}

		/// <summary>
		/// Lays out with the component kept where it now is (its HelixComponent's location and
		/// size); afterwards its own fixed connections that are not locked take the lengths they
		/// came out with.
		/// </summary>
		public void layoutWithHold(Size size, HComponent component) {
			place(size, find(component));
		}

		public void layoutWithHold(Size size, HelixBar bar) {
			place(size, find(bar));
		}

		/// <summary>
		/// The smallest size at which nothing is squeezed below its rest length.
		/// </summary>
		public Size getPreferredSize() {
			AxisLayout horizontal = new AxisLayout(this, true, 0, true, null);
			AxisLayout vertical = new AxisLayout(this, false, 0, true, null);
			return new Size((int)Math.Ceiling(horizontal.getPreferredSize() - 1e-6), (int)Math.Ceiling(vertical.getPreferredSize() - 1e-6));
		}

		public ICollection getHorizontalErrors() {
			return horizontalErrors;
		}

		public ICollection getVerticalErrors() {
			return verticalErrors;
		}

		void place(Size size, ConnectedObject held) {
			AxisLayout horizontal = new AxisLayout(this, true, size.Width, false, held);
			AxisLayout vertical = new AxisLayout(this, false, size.Height, false, held);
			horizontalErrors = horizontal.getErrors();
			verticalErrors = vertical.getErrors();
			foreach (ConnectedObject connectedObject in objects) {
				if (connectedObject.isBar()) {
					HelixBar bar = (HelixBar)connectedObject.getObject();
					AxisLayout axis = bar.isHorizontal() ? vertical : horizontal;
					bar.setPosition(axis.getLeading(connectedObject));
				} else {
					int left = horizontal.getLeading(connectedObject);
					int top = vertical.getLeading(connectedObject);
					Rectangle bounds = new Rectangle(left, top, horizontal.getTrailing(connectedObject) - left, vertical.getTrailing(connectedObject) - top);
					((HelixComponent)connectedObject.getObject()).setBounds(bounds);
				}
			}
		}

		/// <summary>
		/// One axis of a layout: the leading and trailing edge of every component and the place
		/// of every bar across that axis are the unknowns, the border is 0 and the size.
		/// </summary>
		class AxisLayout {
			Helix helix;
			bool horizontal;
			bool preferred;
			ConnectedObject held;
			double size;
			int sizeVariable = -1;
			Hashtable leading = new Hashtable();
			Hashtable trailing = new Hashtable();
			AxisSolver solver = new AxisSolver();
			ArrayList released = new ArrayList();
			ArrayList releasedGaps = new ArrayList();
			double[] solution;

			internal AxisLayout(Helix helix, bool horizontal, double size, bool preferred, ConnectedObject held) {
				this.helix = helix;
				this.horizontal = horizontal;
				this.size = size;
				this.preferred = preferred;
				this.held = held;
				int lead = horizontal ? 0 : 2;
				int sizeType = horizontal ? AnchorDirection.HORIZONTAL : AnchorDirection.VERTICAL;
				if (preferred) {
					sizeVariable = solver.addVariable(0);
				}
				foreach (ConnectedObject connectedObject in helix.objects) {
					if (connectedObject.isBar()) {
						HelixBar bar = (HelixBar)connectedObject.getObject();
						if (bar.isHorizontal() != horizontal) {
							int variable = solver.addVariable(bar.getPosition());
							leading[connectedObject] = variable;
							trailing[connectedObject] = variable;
						}
					} else {
						HelixComponent component = (HelixComponent)connectedObject.getObject();
						double start = horizontal ? component.getLocation().X : component.getLocation().Y;
						double length = horizontal ? component.getSize().Width : component.getSize().Height;
						leading[connectedObject] = solver.addVariable(start);
						trailing[connectedObject] = solver.addVariable(start + length);
					}
				}
				foreach (ConnectedObject connectedObject in helix.objects) {
					if (!leading.ContainsKey(connectedObject)) {
						continue;
					}
					addExternal(connectedObject, lead);
					addExternal(connectedObject, lead + 1);
					if (!connectedObject.isBar()) {
						addInternal(connectedObject, sizeType);
						if (preferred) {
							solver.atLeast(Expression.of(sizeVariable).plus(edge(connectedObject, 1), -1), 0, null);
						}
					}
				}
				if (held != null && leading.ContainsKey(held)) {
					hold();
				}
				solution = solver.solve();
				for (int i = 0; i < released.Count; i++) {
					double gap = ((Expression)releasedGaps[i]).value(solution);
					((Connection)released[i]).setLength((int)Math.Round(gap));
				}
			}

			Expression edge(ConnectedObject connectedObject, int side) {
				return Expression.of((int)(side % 2 == 0 ? leading[connectedObject] : trailing[connectedObject]));
			}

			/// <summary>
			/// A side of another object or of the border; null where the object is not on this
			/// axis.
			/// </summary>
			Expression target(ConnectedObject target, int side) {
				if (target == null) {
					if (side % 2 == 0) {
						return Expression.of(0.0);
					}
					return sizeVariable >= 0 ? Expression.of(sizeVariable) : Expression.of(size);
				}
				if (!leading.ContainsKey(target)) {
					return null;
				}
				return edge(target, side);
			}

			void addExternal(ConnectedObject owner, int side) {
				ExternalConnection connection = owner.getExternalConnection(side);
				ConnectedObject to = connection.getConnectToObject();
				Expression targetEdge = target(to, connection.getConnectionSide());
				if (targetEdge == null) {
					return;
				}
				Expression gap = side % 2 == 0 ? edge(owner, side).plus(targetEdge, -1) : targetEdge.plus(edge(owner, side), -1);
				if (owner == held && isReleased(connection)) {
					released.Add(connection);
					releasedGaps.Add(gap);
					return;
				}
				// A bar's own fixed lengths hold against springs; its preferred lengths give way to
				// them, as a collapsed component's trailing gaps do.
				double scale = owner.isBar() ? (connection.isStretchy() || connection.isFixedLength() ? AxisSolver.WEAK : AxisSolver.FAINT)
					: collapsed(owner) && side % 2 == 1 ? AxisSolver.GIVING : 1;
				if (to != null && collapsed(to) && connection.getConnectionSide() % 2 == 1) {
					solver.equal(gap, 0, AxisSolver.STRONG * scale, connection);
				} else if (connection.isBaseline() && !horizontal && to != null && !to.isBar() && !owner.isBar()) {
					Expression baselines = edge(owner, 0).plus(owner.getComponent().getBaseline()).plus(edge(to, 0), -1).plus(-to.getComponent().getBaseline());
					solver.equal(baselines, 0, AxisSolver.STRONG * scale, connection);
				} else {
					addRule(connection, gap, scale);
				}
			}

			void addInternal(ConnectedObject owner, int sizeType) {
				InternalConnection connection = owner.getInternalConnection(sizeType);
				Expression length = edge(owner, 1).plus(edge(owner, 0), -1);
				JustifyGroup group = connection.getJustifyGroup();
				if (collapsed(owner)) {
					solver.equal(length, 0, AxisSolver.STRONG, null);
				} else if (owner == held && isReleased(connection)) {
					released.Add(connection);
					releasedGaps.Add(length);
				} else if (group != null) {
					solver.equal(length, group.getCellSize(), AxisSolver.STRONG, connection);
				} else {
					addRule(connection, length, 1);
				}
			}

			/// <summary>
			/// A collapsed component gives up its height and its vertical gaps; across, it keeps
			/// its place, hidden.
			/// </summary>
			bool collapsed(ConnectedObject connectedObject) {
				return !horizontal && connectedObject.isCollapsed();
			}

			/// <summary>
			/// A fixed connection holds its rest length; a stretchy one rests there with the weight
			/// of 1/flexibility and never goes below 0 (its minimum for the minimum type). When the
			/// preferred size is sought it keeps to its rest as far as the fixed lengths allow.
			/// </summary>
			void addRule(Connection connection, Expression length, double scale) {
				double rest = connection.getRestLength();
				if (!connection.isStretchy()) {
					solver.equal(length, rest, AxisSolver.STRONG * scale, connection);
					return;
				}
				solver.equal(length, rest, scale / Math.Max(1, connection.getFlexibility()), null);
				AxisSolver.Rule bound = solver.atLeast(length, preferred || connection.isMinimumLength() ? rest : 0, connection);
				if (preferred) {
					bound.weight = AxisSolver.FIRM;
				}
			}

			static bool isReleased(Connection connection) {
				return !connection.isStretchy() && connection.isFixedLength() && !connection.isLocked()
					&& !(connection is ExternalConnection && ((ExternalConnection)connection).isBaseline());
			}

			void hold() {
				if (held.isBar()) {
					solver.equal(edge(held, 0), ((HelixBar)held.getObject()).getPosition(), AxisSolver.HOLD, null);
					return;
				}
				HelixComponent component = (HelixComponent)held.getObject();
				double start = horizontal ? component.getLocation().X : component.getLocation().Y;
				double length = horizontal ? component.getSize().Width : component.getSize().Height;
				solver.equal(edge(held, 0), start, AxisSolver.HOLD, null);
				solver.equal(edge(held, 1), start + length, AxisSolver.HOLD, null);
			}

			internal double getPreferredSize() {
				return solution[sizeVariable];
			}

			/// <summary>
			/// The connections of components that are off by more than half a pixel.
			/// </summary>
			internal ArrayList getErrors() {
				ArrayList errors = new ArrayList();
				foreach (AxisSolver.Rule rule in solver.getEquations()) {
					if (rule.tag != null && Math.Abs(rule.expression.value(solution) - rule.target) > 0.5) {
						addError(errors, (Connection)rule.tag);
					}
				}
				foreach (AxisSolver.Rule rule in solver.getBounds()) {
					if (rule.tag != null && rule.expression.value(solution) < rule.target - 0.5) {
						addError(errors, (Connection)rule.tag);
					}
				}
				return errors;
			}

			static void addError(ArrayList errors, Connection connection) {
				if (!connection.getOwner().isBar() && !connection.getOwner().isCollapsed() && !errors.Contains(connection)) {
					errors.Add(connection);
				}
			}

			internal int getLeading(ConnectedObject connectedObject) {
				return (int)Math.Round(solution[(int)leading[connectedObject]] + getOffset(connectedObject));
			}

			internal int getTrailing(ConnectedObject connectedObject) {
				double trail = solution[(int)trailing[connectedObject]];
				JustifyGroup group = getAlignedGroup(connectedObject);
				if (group != null) {
					trail = solution[(int)leading[connectedObject]] + getOffset(connectedObject) + Math.Min(group.getOwnSize(connectedObject), group.getCellSize());
				}
				return Math.Max(getLeading(connectedObject), (int)Math.Round(trail));
			}

			/// <summary>
			/// Where a member of a group that does not fill its cell stands in the cell.
			/// </summary>
			double getOffset(ConnectedObject connectedObject) {
				JustifyGroup group = getAlignedGroup(connectedObject);
				if (group == null) {
					return 0;
				}
				int cell = group.getCellSize();
				return (cell - Math.Min(group.getOwnSize(connectedObject), cell)) * group.getPlacement();
			}

			JustifyGroup getAlignedGroup(ConnectedObject connectedObject) {
				if (connectedObject.isBar() || connectedObject.isCollapsed()) {
					return null;
				}
				JustifyGroup group = connectedObject.getInternalConnection(horizontal ? AnchorDirection.HORIZONTAL : AnchorDirection.VERTICAL).getJustifyGroup();
				return group == null || group.getType() == JustifyGroup.JUSTIFIED ? null : group;
			}
		}
	}
}
