using System.Collections;
using drasalix.helix.core;

namespace drasalix.felix {
	/// <summary>
	/// What the connection editors (the panel and the popups) share: the object and side being
	/// edited.
	/// </summary>
	public interface ConnectionInterface {
		int getEditSide();
		void newCurrent();
		void selectSide(ConnectedObject connectedObject, int side);
		void setEditingObject(ConnectedObject connectedObject);
		void setEditingObjects(ArrayList connectedObjects);
		void updateConnectionDisplay();
		void updateFromTextFields();
	}
}
