/*
 * Manages three connection popups and one current edit target, which is either a ConnectedObject
 * with a side or a JustifyGroup and never both. The constructor links each popup back to this
 * editor. The click handlers set the target and then place and show the matching popup. Setting a
 * target calls newCurrent, which pushes the chosen connection or group into the popup that edits
 * it. setEditor must be called before any click handler, because they read the editor's outer
 * screen point.
 */
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using drasalix.felix;
using drasalix.helix.core;

namespace Drasalix.FelixNet
{
	public class ConnectionPopupEditor : ConnectionInterface
	{
		InternalPopup internalPopup;
		ExternalPopup externalPopup;
		AlignerPopup justifyPopup;

		DesignEditor editor;

		ConnectedObject editingObject;
		JustifyGroup justifyGroup;
		int editSide;
		/// <summary>
		/// Added to every click point before a popup is placed, shifting it one pixel up and left.
		/// </summary>
		Point offset = new Point(-1,-1);

		public ConnectionPopupEditor()
		{
			internalPopup = new InternalPopup();
			internalPopup.SetConnectionEditor(this);
			externalPopup = new ExternalPopup();
			externalPopup.SetConnectionEditor(this);
			justifyPopup = new AlignerPopup();
			justifyPopup.SetConnectionEditor(this);
		}

		public DesignEditor Editor
		{
			get
			{
				return editor;
			}
		}

		public bool ArePopupsVisible()
		{
			return externalPopup.Visible || internalPopup.Visible || justifyPopup.Visible;
		}

		public void ClearPopups()
		{
			externalPopup.Visible = false;
			internalPopup.Visible = false;
			justifyPopup.Visible = false;
		}

		public void selectSide(ConnectedObject connectedObject, int side)
		{
			editSide = side;
			this.setEditingObject(connectedObject);
		}

		public void sideClicked(ConnectedObject connectedObject, int side, Point point)
		{
			bool isConstrainedToParent = false;
			Point outer = editor.GetOuterScreen();
			// Point is a value type, so Offset changes only this local copy.
			point.Offset(offset.X,offset.Y);
			// editSide is set before setEditingObject because newCurrent reads it to choose the
			// connection.
			editSide = side;
			this.setEditingObject(connectedObject);
			// The internal width and height connections use the internal popup. Every other side
			// uses the external popup.
			if (side == AnchorDirection.HORIZONTAL || side == AnchorDirection.VERTICAL)
			{
				if (isConstrainedToParent)
				{
					if ((point.X + internalPopup.Width) > outer.X) point.X = outer.X - internalPopup.Width;
					if ((point.Y + internalPopup.Height) > outer.Y) point.Y = outer.Y - internalPopup.Height;
				}
				internalPopup.Location = point;
				internalPopup.Visible = true;
				internalPopup.Location = point;
			}
			else
			{
				if (isConstrainedToParent)
				{
					if ((point.X + externalPopup.Width) > outer.X) point.X = outer.X - externalPopup.Width;
					if ((point.Y + externalPopup.Height) > outer.Y) point.Y = outer.Y - externalPopup.Height;
				}
				externalPopup.Location = point;
				externalPopup.Visible = true;
				externalPopup.Location = point;
			}
		}

		public void justifyGroupClicked(JustifyGroup group, Point point)
		{
			Point outer = editor.GetOuterScreen();
			point.Offset(offset.X,offset.Y);
			this.setJustifyGroup(group);
			// Clamped so the popup's far corner stays within the outer point; e.g. outer.X 800,
			// width 200, point.X 700 gives point.X 600.
			if ((point.X + justifyPopup.Width) > outer.X) point.X = outer.X - justifyPopup.Width;
			if ((point.Y + justifyPopup.Height) > outer.Y) point.Y = outer.Y - justifyPopup.Height;
			justifyPopup.Location = point;
			justifyPopup.Visible = true;
			justifyPopup.Location = point;
		}

		public void updateConnectionDisplay()
		{
		}

		public ConnectedObject getEditingObject()
		{
			return editingObject;
		}

		private void editNone()
		{
			editingObject = null;
		}

		public void setEditingObjects(ArrayList connectedObjects)
		{
			// An empty list clears only editingObject and leaves justifyGroup as it was; otherwise
			// only the first element is used.
			if (connectedObjects.Count == 0)
			{
				editNone();
				return;
			}
			foreach (ConnectedObject connectedObject in connectedObjects)
			{
				this.setEditingObject(connectedObject);
				break;
			}
		}

		public int getPreferredLength()
		{
			// These getters need a non-null editingObject, which is null right after
			// setJustifyGroup.
			return editingObject.getPreferredLength(editSide);
		}

		public int getPreferredWidth()
		{
			return editingObject.getPreferredLength(AnchorDirection.HORIZONTAL);
		}
		
		public int getPreferredHeight()
		{
			return editingObject.getPreferredLength(AnchorDirection.VERTICAL);
		}

		public void setJustifyGroup(JustifyGroup group)
		{
			// A null group is ignored and the current target is kept; clearing editingObject keeps
			// the two targets exclusive.
			if (group == null) return;
			editingObject = null;
			justifyGroup = group;
			newCurrent();
		}

		public void setEditingObject(ConnectedObject connectedObject)
		{
			if (connectedObject == null) return;
			justifyGroup = null;
			this.editingObject = connectedObject;
			newCurrent();
		}

		public void setEditor(DesignEditor editor)
		{
			this.editor = editor;
		}

		public void updateFromTextFields()
		{
		}

		public bool hasFixedLengthInternal()
		{
			// True when either the horizontal or the vertical internal connection has a fixed
			// length.
			return editingObject.getConnection(AnchorDirection.HORIZONTAL).isFixedLength() || editingObject.getConnection(AnchorDirection.VERTICAL).isFixedLength();
		}

		public void newCurrent()
		{
			if (justifyGroup != null)
			{
				justifyPopup.NewCurrent(justifyGroup);
				return;
			}
			// An internal connection on a bar updates no popup; any other internal connection goes
			// to the internal popup, and all other connections go to the external popup.
			Connection connection = editingObject.getConnection(editSide);
			if (connection is InternalConnection && editingObject.isBar())
			{
				return;
			}
			else if (connection is InternalConnection)
			{
				internalPopup.NewCurrent(connection);
				return;
			}
			else if (editingObject.isBar())
			{
				externalPopup.NewCurrent(connection);
			}
			else
			{
				externalPopup.NewCurrent(connection);
			}
		}

		public int getEditSide()
		{
			return editSide;
		}
	}
}
