/*
 * A popup that edits one connection of a design object by forwarding each query and the update
 * command to the ConnectionPopupEditor given through SetConnectionEditor. SetConnectionEditor has
 * to be called before any member that reads connectionEditor, because none of them check it for
 * null.
 */
using System.Windows.Forms;
using System.ComponentModel;
using drasalix.felix;
using drasalix.helix.net;
using drasalix.helix.core;
using drasalix.helix;

namespace Drasalix.FelixNet {
    [DesignerCategory("code")]
	public partial class ConnectionPopup : PopupWindow
    {
        protected ConnectionPopupEditor connectionEditor;
        protected bool switchingConnection;

        public ConnectionPopup()
        {
            InitializeComponent();
        }

        public void SetConnectionEditor(ConnectionPopupEditor connectionEditor)
        {
            this.connectionEditor = connectionEditor;
        }

        protected override void OnMouseDown(MouseEventArgs e)
		{
            // A press within the top two pixel rows of the client area hides the popup.
            if (e.Y < 2)
            {
                Visible = false;
            }
        }

        internal PropertyUpdater PropertyUpdater {
            get
            {
                return Editor.PropertyUpdater;
            }
        }

		virtual
		public void UpdateHelix()
		{
			// The popup hides only after updateHelix returns, so an exception from the update
			// leaves it open.
			connectionEditor.Editor.updateHelix();
			Visible = false;
		}

		public bool hasFixedLengthInternal()
		{
			return connectionEditor.hasFixedLengthInternal();
		}

        public DesignEditor Editor { get { return connectionEditor.Editor; } }

        public int EditSide {  get { return connectionEditor.getEditSide(); } }
		public drasalix.helix.core.ConnectedObject ConnectedObject {
			get { return connectionEditor.getEditingObject(); }
		}

        /// <summary>
        /// Unwraps the edited object twice; the cast throws if the innermost object is not an
        /// HComponent.
        /// </summary>
        public HComponent EditingComponent { get { return (HComponent)connectionEditor.getEditingObject().getObject().getObject(); } }

        public bool IsGuide() { return connectionEditor.getEditingObject().isBar(); }

        public int PreferredLength { get { return connectionEditor.getPreferredLength(); } }
		public int PreferredWidth { get { return connectionEditor.getPreferredWidth(); } }
		public int PreferredHeight { get { return connectionEditor.getPreferredHeight(); } }
	}
}
