/*
 * Routes edits that the layout editor makes to a panel and its controls through the designer
 * host's component-change service, so the host records them as one undoable change.
 * StartTransaction suspends the editor's listeners and the panel's layout and opens a designer
 * transaction. Each modification is then bracketed by a Changing call before it and a Changed call
 * after it. EndTransaction commits the transaction; CancelTransaction cancels it and shows the
 * reason. The transaction field is the state shared between the start and end calls, and a second
 * StartTransaction overwrites it.
 */
using System;
using System.Reflection;
using drasalix.helix.core;
using drasalix.helix.net;
using System.ComponentModel;
using System.ComponentModel.Design;
using Drasalix.RapidLayout;
using System.Windows.Forms;

namespace Drasalix.FelixNet
{
    class PropertyUpdater
    {
        /// <summary>
        /// Holds the transaction opened by StartTransaction; End and Cancel reset it to null and
        /// skip Commit or Cancel when it is already null.
        /// </summary>
        private DesignerTransaction transaction;
        private DesignEditor editor;
        internal PropertyUpdater(DesignEditor editor)
        {
            this.editor = editor;
        }

        /// <summary>
        /// Listeners and layout are suspended before the transaction is created, and every
        /// exception is swallowed. If the host throws, the field keeps its previous value, and
        /// EndTransaction still resumes layout and informs listeners.
        /// </summary>
        internal void StartTransaction(String changeName) {
	        try {
		        editor.SuspendListeners();
		        editor.Panel.SuspendLayout();
		        IDesignerHost host = editor.GetDesignerHost();
		        transaction = host.CreateTransaction(changeName);
	        } catch (Exception) {
	        }
        }

        /// <summary>
        /// Only aligners in Size mode are visited. The reflection test limits the change to control
        /// types that declare an AutoSizeMode property; other controls keep AutoSize even when it
        /// is true. Each switch-off sits between a Changing and a Changed call, so the designer
        /// records it.
        /// </summary>
        internal void CheckChangingAlignerControls()
        {
            foreach (HorizontalAligner aligner in editor.Panel.HorizontalAligners)
            {
                if (aligner.Alignment == Drasalix.RapidLayout.HorizontalAlignment.Size)
                {
                    foreach (AlignerControl acontrol in aligner.Controls)
                    {
                        Control control = acontrol.Control;
                        PropertyInfo property = control.GetType().GetProperty("AutoSizeMode");
                        if ((property != null) && control.AutoSize)
                        {
                            // This horizontal pass notifies the whole control without a member
                            // descriptor, while the vertical pass below names the AutoSize
                            // property.
                            Changing(control);
                            control.AutoSize = false;
                            Changed(control);
                        }
                    }
                }
            }
            foreach (VerticalAligner aligner in editor.Panel.VerticalAligners)
            {
                if (aligner.Alignment == Drasalix.RapidLayout.VerticalAlignment.Size)
                {
                    foreach (AlignerControl acontrol in aligner.Controls)
                    {
                        Control control = acontrol.Control;
                        PropertyInfo property = control.GetType().GetProperty("AutoSizeMode");
                        if ((property != null) && control.AutoSize)
                        {
                            Changing(control, typeof(bool), "AutoSize");
                            control.AutoSize = false;
                            Changed(control, typeof(bool), "AutoSize");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call before editing aligners and pair with ChangedAligners afterwards. Both collections
        /// are announced as members, with descriptors looked up on the RapidLayoutPanel type.
        /// </summary>
        internal void ChangingAligners()
        {
            Changing(editor.Panel, typeof(RapidLayoutPanel), "HorizontalAligners");
            Changing(editor.Panel, typeof(RapidLayoutPanel), "VerticalAligners");
        }

        internal void ChangedAligners()
        {
            Changed(editor.Panel, typeof(RapidLayoutPanel), "HorizontalAligners");
            Changed(editor.Panel, typeof(RapidLayoutPanel), "VerticalAligners");
        }

        /// <summary>
        /// A guide proxy reports its underlying guide. Any other object is unwrapped twice through
        /// getObject to an HComponent whose get() yields the control; a non-HComponent makes the
        /// cast throw.
        /// </summary>
        internal void Changed(ConnectedObject connectedObject)
        {
            if (connectedObject.getObject() is GuideProxy)
            {
                GuideProxy guideProxy = (GuideProxy)connectedObject.getObject();
                editor.GetComponentChangeService().OnComponentChanged(guideProxy.getGuide(), null, null, null);
            }
            else
            {
                Control control = ((HComponent)connectedObject.getObject().getObject()).get();
                Changed(control);
            }
        }

        /// <summary>
        /// Pre-change counterpart of Changed(ConnectedObject): a guide gets OnComponentChanging,
        /// and a control goes through ControlSizeSet(Control).
        /// </summary>
        internal void ControlSizeSet(ConnectedObject connectedObject)
        {
            if (connectedObject.getObject() is GuideProxy)
            {
                GuideProxy guideProxy = (GuideProxy)connectedObject.getObject();
                editor.GetComponentChangeService().OnComponentChanging(guideProxy.getGuide(), null);
            }
            else
            {
                Control control = ((HComponent)connectedObject.getObject().getObject()).get();
                ControlSizeSet(control);
            }
        }

        /// <summary>
        /// Writes Location and Size back through their property descriptors, then raises
        /// OnComponentChanging. Location is shifted by the editor's scroll offsets, so a control at
        /// (120,80) with scroll (20,0) gets (100,80). Size is written back unchanged. A null
        /// control is ignored.
        /// </summary>
        internal void ControlSizeSet(Control control)
        {
            if (control == null)
            {
                return;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(control)["Location"];
            property.SetValue(control, new System.Drawing.Point(control.Location.X - editor.getScrollPositionX(), control.Location.Y - editor.getScrollPositionY()));
            property = TypeDescriptor.GetProperties(control)["Size"];
            property.SetValue(control, control.Size);
            editor.GetComponentChangeService().OnComponentChanging(control, null);
        }

        /// <summary>
        /// A null control is ignored. No member descriptor is passed, so the whole control counts
        /// as changed.
        /// </summary>
        internal void Changed(Control control)
        {
            if (control == null)
            {
                return;
            }
            // signal about the connections, since we changed those too
            editor.Panel.GetConnections(control);
            editor.GetComponentChangeService().OnComponentChanged(control, null, null, null);
        }

        internal void Changed(System.ComponentModel.Component component)
        {
            if (component == null)
            {
                return;
            }
            editor.GetComponentChangeService().OnComponentChanged(component, null, null, null);
        }

        internal void Changing(Control control)
        {
            if (control == null)
            {
                return;
            }
            editor.GetComponentChangeService().OnComponentChanging(control, null);
        }

        internal void Changing(System.ComponentModel.Component component)
        {
            if (component == null)
            {
                return;
            }
            editor.GetComponentChangeService().OnComponentChanging(component, null);
        }

        /// <summary>
        /// The descriptor is looked up on the given type, not on the control's own type. An unknown
        /// name makes the collection indexer return null, so the notification then covers the whole
        /// component.
        /// </summary>
        internal void Changing(Control control, Type type, String property)
        {
            if (control == null)
            {
                return;
            }
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(type)[property];
            editor.GetComponentChangeService().OnComponentChanging(control, descriptor);
        }

        internal void Changed(Control control, Type type, String property)
        {
            if (control == null)
            {
                return;
            }
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(type)[property];
            editor.GetComponentChangeService().OnComponentChanged(control, descriptor, null, null);
        }

        /// <summary>
        /// Commits, then resumes layout without forcing a pending layout pass, then informs the
        /// listeners that StartTransaction suspended. Exceptions are swallowed, so a failing Commit
        /// leaves the field set and layout still suspended.
        /// </summary>
        internal void EndTransaction()
        {
            try
            {
                if (transaction != null)
                {
                    transaction.Commit();
                }
                transaction = null;
                editor.Panel.ResumeLayout(false);
                editor.InformListeners();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Cancels, then resumes layout with a forced pass and shows the reason in an error box
        /// owned by the editor's control. Exceptions are swallowed.
        /// </summary>
        internal void CancelTransaction(String reason)
        {
            try
            {
                if (transaction != null)
                {
                    transaction.Cancel();
                }
                transaction = null;
                editor.Panel.ResumeLayout(true);
                MessageBox.Show(
                    editor.Control, reason, "Rapid Layout.NET Exception",
                    MessageBoxButtons.OK, MessageBoxIcon.Error
                );
            }
            catch (Exception)
            {
            }
        }


    }
}
