/*
 * A base form for popups that hides itself as soon as it loses activation. CreateParams replaces
 * the window styles with a bordered popup that has no taskbar button and does not take activation.
 * VisibleNotActive shows the window through user32 ShowWindow without taking focus from the window
 * that opened it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Drasalix.FelixNet {
    [DesignerCategory("code")]
    public class PopupWindow : Form
    {
        const int WS_VISIBLE = 0x10000000;
        const int WS_EX_LAYERED =0x00080000;

        const int WM_ACTIVATEAPP = 0x001C;

        const int WS_EX_DLGMODALFRAME = 0x00000001;
        const int WS_EX_NOPARENTNOTIFY = 0x00000004;
        const int WS_EX_TOPMOST = 0x00000008;
        const int WS_EX_ACCEPTFILES = 0x00000010;
        const int WS_EX_TRANSPARENT = 0x00000020;
        const int WS_EX_MDICHILD = 0x00000040;
        const int WS_EX_TOOLWINDOW = 0x00000080;
        const int WS_EX_WINDOWEDGE = 0x00000100;
        const int WS_EX_CLIENTEDGE = 0x00000200;
        const int WS_EX_CONTEXTHELP = 0x00000400;
        const int WS_EX_NOACTIVATE = 0x08000000;

        const int WS_OVERLAPPED = 0x00000000;
        /// <summary>
        /// Declared as UInt32 because 0x80000000 exceeds int.MaxValue; CreateParams converts the
        /// combined style back to int with unchecked.
        /// </summary>
        const UInt32 WS_POPUP = 0x80000000;
        const int WS_CHILD = 0x40000000;
        const int WS_BORDER = 0x00800000;
        const int WS_DLGFRAME = 0x00400000;
        const int WS_VSCROLL = 0x00200000;
        const int WS_HSCROLL = 0x00100000;
        const int WS_SYSMENU = 0x00080000;
        const int WS_THICKFRAME = 0x00040000;
        const int WS_GROUP = 0x00020000;
        const int WS_TABSTOP = 0x00010000;

        /// <summary>
        /// This ShowWindow command shows the window at its current size and position without
        /// activating it.
        /// </summary>
        const int SW_SHOWNOACTIVATE = 4;

        const uint SWP_NOSIZE = 0x0001;
        const uint SWP_NOMOVE = 0x0002;
        const uint SWP_NOZORDER = 0x0004;
        const uint SWP_NOREDRAW = 0x0008;
        const uint SWP_NOACTIVATE = 0x0010;
        const uint SWP_FRAMECHANGED = 0x0020;  /* The frame changed: send WM_NCCALCSIZE */
        const uint SWP_SHOWWINDOW = 0x0040;
        const uint SWP_HIDEWINDOW = 0x0080;

        /// <summary>
        /// SetLayeredWindowAttributes flags: LWA_COLORKEY makes crKey transparent, and LWA_ALPHA
        /// applies bAlpha to the whole window.
        /// </summary>
        private const int LWA_COLORKEY = 1;
        private const int LWA_ALPHA = 2;

        [DllImport("user32.dll", EntryPoint = "SetLayeredWindowAttributes", CharSet = CharSet.Auto)]
        static extern int SetLayeredWindowAttributes(int hwnd, int crKey, byte bAlpha, uint dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SetParent(int hWndChild, int hWndNewParent);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int ShowWindow(int hWnd, int nCmdShow);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        public PopupWindow() : base()
        {
            InitializeComponent();
            // Windows takes the frame from CreateParams below; Mono frames the window by its
            // FormBorderStyle, and would add a caption that takes room from the client area.
            FormBorderStyle = FormBorderStyle.None;
            // Activating any other window hides the popup, so clicking elsewhere dismisses it.
            Deactivate += new EventHandler(PopupWindow_Deactivate);
        }

		private void PopupWindow_Deactivate(object sender, EventArgs e)
		{
			Visible = false;
		}

		protected override CreateParams CreateParams {
            get
            {
                // In the designer the default parameters are kept, so the form keeps its ordinary
                // frame there.
                if (DesignMode)
                    return base.CreateParams;
                CreateParams p = base.CreateParams;
                // Location and Size are copied in so that the native window is created where the
                // values set before handle creation place it.
                p.X = Location.X;
                p.Y = Location.Y;
                p.Width = Size.Width;
                p.Height = Size.Height;
                // No taskbar button, and clicking the popup leaves focus with the designer.
                p.ExStyle = WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
                // A bordered popup, replacing the caption and frame Form would add.
                p.Style = unchecked((int)(WS_POPUP | WS_BORDER));
                return p;
            }
        }

        public void VisibleNotActive()
        {
            // Reading Handle would create the native window, so without one the call does nothing
            // instead.
            if (IsHandleCreated)
            {
                // Handle.ToInt32 matches the int parameter of the import, and it throws
                // OverflowException in a 64-bit process if the handle value does not fit.
                ShowWindow(Handle.ToInt32(), SW_SHOWNOACTIVATE);
            }
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "PopupWindow";
        }
        #endregion

        /// <summary>
        /// This container is created in InitializeComponent and disposed along with the form in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
	}
}
