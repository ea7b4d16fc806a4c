using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
namespace Pridelio
{
    public class PridelioFormTemplate
        : System.Windows.Forms.Form
    {

        #region << Protected data >>
        /// <summary>Container of form elements.</summary>
        protected System.Windows.Forms.Panel panelBottom;
        /// <summary>Container of form elements.</summary>
        protected System.Windows.Forms.Panel panelCorner;
        /// <summary>Container of form elements.</summary>
        protected System.Windows.Forms.Panel panelRight;
        /// <summary>Container of form elements.</summary>
        protected System.Windows.Forms.Panel panelLeft;
        /// <summary>Container of form elements.</summary>
        protected System.Windows.Forms.Panel panelTop;
        /// <summary>Top right icon.</summary>
        protected PictureBox pictureBoxMaximize;
        /// <summary>Top right icon.</summary>
        protected PictureBox pictureBoxClose;
        /// <summary>Top right icon.</summary>
        protected PictureBox pictureBoxMinimize;
        /// <summary>Logo in top left corner.</summary>
        protected PictureBox pictureBoxLogo;
        /// <summary>Image list for custom minimize button.</summary>
        protected ImageList imageListMinimize;
        /// <summary>Image list for custom restore button.</summary>
        protected ImageList imageListRestore;
        /// <summary>Image list for custom maximize button.</summary>
        protected ImageList imageListMaximize;
        /// <summary>Image list for custom close button.</summary>
        protected ImageList imageListClose;
        /// <summary>
        /// Form title.
        /// </summary>
        protected Label labelCaption;
        /// <summary>Container of other elements.</summary>
        protected System.ComponentModel.IContainer components;

        /// <summary>Yes when resizing is activated.</summary>
        protected bool bResizeWindow;
        /// <summary>Point where resizing started.</summary>
        protected Point StartingPointResize;
        /// <summary>Size before resize.</summary>
        protected Size m_SizeBeforeResize;
        /// <summary>Time of last form refresh.</summary>
        protected System.DateTime m_LastRefresh;
        /// <summary>Timer for checking status servers.</summary>
        protected System.Timers.Timer m_StatusTimer;
        /// <summary>Servers in this application.</summary>
        protected System.Collections.ArrayList m_Servers;
        /// <summary>Visible X close button.</summary>
        protected bool m_ControlBox;
        /// <summary>Support for moving.</summary>
        protected GrabControl m_Grab;
        #endregion

        #region  <<< Construction and destruction - NO CHANGES!!! >>>><<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
        /// <summary>
        /// Default constructor.
        /// </summary>
        public PridelioFormTemplate()
        {
            // The form has no Windows frame, so MaximizedBounds is set to the working area of the
            // form's screen. Otherwise maximizing would cover the taskbar. WndProc keeps this
            // value current.
            try
            {
                // Initialize components.
                InitializeComponent();

                // Turn off Windows control buttons.
                m_ControlBox = false;

                // Enable the mover.
                m_Grab = new GrabControl(this);
                m_Grab.AddControl(panelTop);
                m_Grab.AddControl(labelCaption);
                m_Grab.AddControl(pictureBoxLogo);

                // Set working area.
                this.MaximizedBounds = Screen.GetWorkingArea(this);
            }

            catch (Exception)
            {
                // This calls Form's Dispose directly rather than the override, so
                // DisposeComponents does not run for a form that failed in construction. The
                // exception is then rethrown unchanged.
                base.Dispose(true);
                throw;
            }
        }
        #region <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< Designer
        /// <summary>
        /// Determine if close box is visible.
        /// </summary>
        /// <value>True if visible, False otherwise.</value>
        /// <returns>True if visible, False otherwise.</returns>
        public bool ControlBox
        {
            // This hides Form.ControlBox instead of overriding it. Code holding a plain Form
            // reference reaches the base property and leaves these picture boxes as they are. One
            // value shows or hides all three buttons together.
            set { m_ControlBox = value; pictureBoxClose.Visible = value; pictureBoxMaximize.Visible = value; pictureBoxMinimize.Visible = value; }
            get { return m_ControlBox; }
        }

        /// <summary>
        /// Sets display text for control title, form and icon.
        /// </summary>
        public string setText
        {
            // Set-only. The caption label and Form.Text are kept equal, so the taskbar text
            // matches the drawn title.
            set { labelCaption.Text = value; this.Text = value; }
        }


        /// <summary>
        /// Handle message of interest.
        /// </summary>
        protected override void WndProc
            (
            ref Message m
            )
        {
            switch (m.Msg)
            {
                // 0x001A is WM_SETTINGCHANGE and 0x002F is SPI_SETWORKAREA. When the work area
                // changes, for example when the taskbar moves or resizes, the maximize bounds are
                // recomputed so a maximized borderless form keeps the taskbar uncovered.
                case 0x001A:
                    // Handle system task bar changes.
                    if (m.WParam.ToInt32() == 0x002F)
                    {
                        this.MaximizedBounds = Screen.GetWorkingArea(this);
                    }
                    break;
            }
            // Pass to custom handler.
            base.WndProc(ref m);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean a_Disposing
            )
        {
            // Managed parts are released only on an explicit Dispose. A finalizer call goes
            // straight to the base.
            if (a_Disposing)
            {
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    // In finally, so Form's own cleanup still runs if releasing the components
                    // throws.
                    base.Dispose(a_Disposing);
                }
            }
            else
            {
                base.Dispose(a_Disposing);
            }
        }
        /// <summary>Delegate for multicast of resizing property change.</summary>
        public delegate int delegateResizingChanged(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean a_Resizing
        );
        /// <summary>Event for resizing changes.</summary>
        public event delegateResizingChanged eventResizingChanged;

        /// <summary>Code to raise resizing property change event.</summary>
        /// <param name="a_Resizing">New value.</param>
        [System.Runtime.CompilerServices.SpecialName]
        protected int raise_eventResizingChanged(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] System.Boolean a_Resizing
        )
        {
            // A local copy keeps a handler removed on another thread from turning the delegate
            // null between the check and the call. With no subscribers it returns 0. With several,
            // the value is the last handler's return.
            delegateResizingChanged copy = eventResizingChanged;
            return copy != null ? copy(a_Resizing) : 0;
        }
        protected System.Boolean ResizeWindow
        {
            get { return bResizeWindow; }
            set
            {
                // Refresh before turning off resizing.
                if (!value && bResizeWindow)
                {
                    // While dragging, each step repaints the form itself. Ending the drag adds one
                    // more repaint so the final size is drawn.
                    base.Invalidate();  // No need to repaint child controls.
                    base.Refresh();
                }

                // Set the new value and report it to receivers.
                bResizeWindow = value;
                // This is raised on every set, even when the value does not change.
                raise_eventResizingChanged(value);
            }
        }
        #endregion


        /// <summary>
        /// Provide region for rounded shape.
        /// </summary>
        protected void OnPaint(
            object a_oOwner,
            System.Windows.Forms.PaintEventArgs a_cPaintEvent
            )
        {
            // Wired to the Paint event in InitializeComponents. This overload does not override
            // Form.OnPaint(PaintEventArgs). The form region is rebuilt on every paint, so it
            // follows the current Size.
            GraphicsPath cPath;
            float fWidth = Size.Width;
            float fHeight = Size.Height;

            // Set graphics object with smoothing.
            a_cPaintEvent.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            cPath = new GraphicsPath();
            // Each corner is a 16x16 arc, giving a radius of 8. For a 400x300 form, the top edge
            // runs from (8,0) toward (384,0), and the arc box at (384,0) ends at (400,8).
            // GraphicsPath joins each segment to the next with a straight line, so small gaps
            // between a line end and the following arc are closed.
            cPath.AddLine(8, 0, fWidth - 16, 0); // Top left to top right
            cPath.AddArc(fWidth - 16, 0, 16, 16, 270, 90); // Top right 90 degree arc
            cPath.AddLine(fWidth, 8, fWidth, fHeight - 16); // Right top to bottom
            cPath.AddArc(fWidth - 16, fHeight - 16, 16, 16, 0, 90); // Bottom right 90 degree radius
            cPath.AddLine(fWidth - 16, fHeight, 8, fHeight); // Bottom right to left
            cPath.AddArc(0, fHeight - 16, 16, 16, 90, 90); // Bottom left 90 degree radius
            cPath.AddLine(0, fHeight - 16, 0, 8); // Bottom left to top left
            cPath.AddArc(0, 0, 16, 16, 180, 90); // Top left 90 degree radius
            cPath.CloseFigure(); // Close figure
            // Anything outside this region is neither drawn nor hit-tested, which is what makes
            // the corners transparent.
            this.Region = new Region(cPath);
            cPath.Dispose();
        }

        #region <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<< Events

        #region *** Control buttons ***
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxClose_Click(System.Object sender, System.EventArgs e)
        {
            // MouseLeave is detached first so that closing the form does not lead to an image swap
            // on the button.
            pictureBoxClose.MouseLeave -= this.pictureBoxClose_MouseLeave;
            Close();
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxClose_MouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // In every button image list, index 0 is the normal image, 1 the hover image and 2 the
            // pressed image. Each list must hold at least three images.
            pictureBoxClose.Image = imageListClose.Images[2];
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxClose_MouseEnter(System.Object sender, System.EventArgs e)
        {
            pictureBoxClose.Image = imageListClose.Images[1];
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxClose_MouseLeave(System.Object sender, System.EventArgs e)
        {
            pictureBoxClose.Image = imageListClose.Images[0];
        }

        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMinimize_Click(System.Object sender, System.EventArgs e)
        {

            // Hide this window.
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMinimize_MouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            pictureBoxMinimize.Image = imageListMinimize.Images[2];
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMinimize_MouseEnter(System.Object sender, System.EventArgs e)
        {
            pictureBoxMinimize.Image = imageListMinimize.Images[1];
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMinimize_MouseLeave(System.Object sender, System.EventArgs e)
        {
            pictureBoxMinimize.Image = imageListMinimize.Images[0];
        }

        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMaximize_Click(System.Object sender, System.EventArgs e)
        {
            // With MaximizeBox off, the button click and double-clicks on panelTop and
            // labelCaption do nothing.
            if (MaximizeBox)
            {
                // Based on window condition adjust style
                if (WindowState == System.Windows.Forms.FormWindowState.Maximized)
                {
                    WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
                else
                {
                    WindowState = System.Windows.Forms.FormWindowState.Maximized;
                }

                // Maintain state when not a mouse up on the button.
                if (!pictureBoxMaximize.Equals(sender))
                {
                    // Set image per current window size.
                    if (WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        // Reached only from a double-click on panelTop or labelCaption. The
                        // pointer is not over the button there, so its normal image is set for the
                        // new state. When the button itself is clicked, its mouse handlers manage
                        // the image.
                        pictureBoxMaximize.Image = imageListMaximize.Images[0];
                    }
                    else
                    {
                        pictureBoxMaximize.Image = imageListRestore.Images[0];
                    }
                }
                // Refresh regardless of state.
                base.Invalidate();  // No need to repaint child controls.
                // The state change resizes the form, and an immediate repaint redraws the frame at
                // the new size.
                base.Refresh();
            }
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMaximize_MouseDown(Object sender, System.Windows.Forms.MouseEventArgs e)
        {

            // Set image per current window size.
            if (WindowState != System.Windows.Forms.FormWindowState.Maximized)
            {
                pictureBoxMaximize.Image = imageListMaximize.Images[2];
            }
            else
            {
                pictureBoxMaximize.Image = imageListRestore.Images[2];
            }
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMaximize_MouseLeave(System.Object sender, System.EventArgs e)
        {

            // Set image per current window size.
            if (WindowState != System.Windows.Forms.FormWindowState.Maximized)
            {
                pictureBoxMaximize.Image = imageListMaximize.Images[0];
            }
            else
            {
                pictureBoxMaximize.Image = imageListRestore.Images[0];
            }
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void pictureBoxMaximize_MouseEnter(System.Object sender, System.EventArgs e)
        {

            // Set image per current window size.
            if (WindowState != System.Windows.Forms.FormWindowState.Maximized)
            {
                pictureBoxMaximize.Image = imageListMaximize.Images[1];
            }
            else
            {
                pictureBoxMaximize.Image = imageListRestore.Images[1];
            }

        }
        #endregion

        #region *** Resizing ***
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void panelCorner_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (SizeGripStyle != System.Windows.Forms.SizeGripStyle.Hide)
            {
                // A press is ignored while a resize is already active, so a second button-down
                // cannot move the grab point in the middle of a drag.
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // Only trigger one message to own handler.
                    if (!ResizeWindow)
                    {
                        // Turn resizing on.
                        ResizeWindow = true;
                        // Record current point.
                        StartingPointResize = new Point(e.X, e.Y);
                        // Record current size.
                        m_SizeBeforeResize = this.ClientSize;
                    }
                }
            }
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void panelCorner_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only panelRight, panelBottom and panelCorner are wired to this handler. Any other
            // sender leaves both flags false and gives a zero delta.
            bool bHorizontal = false;
            bool bVertical = false;
            if (SizeGripStyle != System.Windows.Forms.SizeGripStyle.Hide)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    // No resizing while maximized, so the size stays at MaximizedBounds.
                    if (ResizeWindow && WindowState != System.Windows.Forms.FormWindowState.Maximized)
                    {
                        // Moves that arrive within 5 ms of the last resize are skipped. No
                        // distance is lost, because the next accepted move still measures from the
                        // same grab point. m_LastRefresh starts at DateTime.MinValue, so the first
                        // move always passes.
                        TimeSpan spanTime = DateTime.Now - m_LastRefresh;
                        // Don't refresh too often.
                        if (spanTime.TotalMilliseconds >= 5)
                        {
                            // Orient resizing direction.
                            if (sender == panelRight)
                            {
                                bHorizontal = true;
                            }
                            else if (sender == panelBottom)
                            {
                                bVertical = true;
                            }
                            else if (sender == panelCorner)
                            {
                                bHorizontal = true;
                                bVertical = true;
                            }

                            // Each move adds the pointer's offset from the grab point to the
                            // current size. The grab point is in the coordinates of the pressed
                            // panel, and that panel is anchored to the right or bottom edge, so it
                            // moves with the edge. For example, grabbing panelRight at X=2 and
                            // moving to X=12 widens the form by 10. The panel then shifts 10 to
                            // the right, so the pointer is back at X=2 and the next delta starts
                            // from zero.
                            Point cDiffPoint = new Point(
                                bHorizontal ? e.X - StartingPointResize.X : 0,
                                bVertical ? e.Y - StartingPointResize.Y : 0);
                            this.Size = new Size(cDiffPoint.X + this.Size.Width, cDiffPoint.Y + this.Size.Height);
                            this.Invalidate();  // No need to repaint child controls.
                            this.Refresh();

                            m_LastRefresh = DateTime.Now;
                        }
                    }
                }
            }
        }
        /// <summary>Event handler for an OnClick/Click event.</summary>
        protected void panelCorner_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (SizeGripStyle != System.Windows.Forms.SizeGripStyle.Hide)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                // This clears the resize even without checking which button was released. Turning
                // it off triggers one full repaint in the ResizeWindow setter.
                ResizeWindow = false;
            }
        }
        #endregion

        #region *** Drawing ***
        /// <summary>Event handler for drawing and painting.</summary>
        protected void panelBottom_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g;
            Panel cPanel;
            float fWidth;
            float fHeight;
            Pen cPen;
            float fOffset;
            Color cColor = System.Drawing.Color.Black;

            cPanel = sender as Panel;
            fWidth = cPanel.Size.Width;
            fHeight = cPanel.Size.Height;
            g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Draw line.
            cPen = new Pen(Module1.MixColor(cPanel.BackColor, cColor, 0.2f));
            // The shadow line goes on the last pixel row. For the default height of 4, that is
            // y=3.
            fOffset = fHeight - 1;
            g.DrawLine(cPen, 0, fOffset, fWidth, fOffset);

            // Draw bottom left arc.
            g.DrawArc(cPen, 0, fHeight - 16, 16, 16, 90, 45);
            cPen.Dispose();
        }

        /// <summary>Event handler for drawing and painting.</summary>
        protected void panelCorner_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            GraphicsPath cPath;
            float fWidth;
            float fHeight;
            int iX;
            int iY;
            Graphics g;
            float fOffset;
            Pen cPen;
            float fOffset2;
            System.Windows.Forms.Panel cPanel;
            float fTemp;
            int iOffset;
            Color cColor;
            int iSide;

            cPanel = sender as System.Windows.Forms.Panel;
            fWidth = cPanel.Size.Width;
            fHeight = cPanel.Size.Height;
            fOffset2 = fWidth - panelRight.Size.Width;

            g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;
            cPath = new GraphicsPath();
            // fOffset2 is the corner width minus panelRight's width. With 16 and 4 that is 12, so
            // the square is 24 and the arc is a quarter circle of radius 12 centred on the panel's
            // top-left point.
            iSide = (int)(fOffset2 * 2); // width of square.
            cPath.AddArc(new Rectangle((int)-fOffset2, (int)-fOffset2, iSide, iSide), 0, 90);
            iY = (int)fHeight;
            iOffset = (int)fOffset2;
            cPath.AddLine(new Point(-1, iOffset), new Point(-1, iY)); // Left side
            iX = (int)fWidth;
            cPath.AddLine(new Point(-1, iY), new Point(iX, iY)); // Bottom
            cPath.AddLine(new Point(iX, iY), new Point(iX, -1)); // Right side
            cPath.AddLine(new Point(iX, -1), new Point(iOffset, -1)); // Top
            cPath.CloseFigure();
            // The region is everything in the panel except that quarter circle. The lines sit at
            // -1 so the left and top edges are fully included.
            panelCorner.Region = new Region(cPath);
            cPath.Dispose();


            // Outside.
            cColor = System.Drawing.Color.Black;
            cPen = new Pen(Module1.MixColor(cPanel.BackColor, cColor, 0.2f));
            fTemp = fWidth - 1;
            g.DrawLine(cPen, fTemp, 0, fTemp, fHeight);
            // The arc box is pulled in by 0.2 and shrunk to 15.8, so the outer curve stays inside
            // the panel's 16x16 area.
            g.DrawArc(cPen, (float)(fWidth - 16 - 0.2), (float)(fHeight - 16 - 0.2), 15.8f, 15.8f, 0, 90);
            fOffset = fHeight - 1;
            g.DrawLine(cPen, -1, fOffset, fWidth, fOffset);
            cPen.Dispose();
        }

        /// <summary>Event handler for drawing and painting.</summary>
        protected void panelTop_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g;
            Pen cPen;
            Panel cPanel;
            float fWidth;
            float fHeight;
            Pen cPen2;
            float fOffset;
            float fOffset2;
            Color cColor;
            Color cColor2;

            cPanel = sender as Panel;
            fWidth = cPanel.Size.Width;
            fHeight = cPanel.Size.Height;
            g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Left and top lines.
            cColor = System.Drawing.Color.White;
            cPen = new Pen(Module1.MixColor(cPanel.BackColor, cColor, 0.4f));
            g.DrawLine(cPen, 0, fHeight, 0, 0);
            g.DrawLine(cPen, 0, 0, fWidth, 0);

            // Top corners.
            fOffset2 = fWidth - 16;

            // The top-right curve is split between two pens. 270–315 degrees uses the light pen
            // here, and 315–360 uses the dark pen below. The top-left curve uses the light pen for
            // its full 90 degrees.
            g.DrawArc(cPen, fOffset2, 0, 16, 16, 270, 45);
            g.DrawArc(cPen, 0, 0, 16, 16, 180, 90);

            // Outside.
            cColor2 = System.Drawing.Color.Black;
            cPen2 = new Pen(Module1.MixColor(cPanel.BackColor, cColor2, 0.2f));
            fOffset = fWidth - 1;
            g.DrawLine(cPen2, fOffset, 0, fOffset, fHeight);
            g.DrawArc(cPen2, fOffset2, 0, 16, 16, 315, 45);
            cPen.Dispose();
            cPen2.Dispose();
        }

        /// <summary>Event handler for drawing and painting.</summary>
        protected void panelRight_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Panel cPanel;
            Graphics g;
            Pen cPen;
            float fWidth;
            float fHeight;
            float fOffset;
            Color cColor = System.Drawing.Color.Black;

            cPanel = sender as Panel;
            fWidth = cPanel.Size.Width;
            fHeight = cPanel.Size.Height;
            g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Outside.
            cPen = new Pen(Module1.MixColor(cPanel.BackColor, cColor, 0.2f));
            fOffset = fWidth - 1;
            g.DrawLine(cPen, fOffset, 0, fOffset, fHeight);
            cPen.Dispose();
        }

        /// <summary>Event handler for drawing and painting.</summary>
        protected void panelLeft_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g;
            Panel cPanel;
            Pen cPen;
            float fHeight;
            Color cColor;
            cPanel = sender as Panel;
            fHeight = cPanel.Size.Height;
            g = e.Graphics;
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Left line.
            cColor = System.Drawing.Color.White;
            // The bottom-left arc is placed in panelLeft coordinates so that its box ends at the
            // form's bottom edge. With panelBottom 4 high and panelLeft h high, the box spans h-12
            // to h+4, and only the part inside panelLeft shows.
            cPen = new Pen(Module1.MixColor(cPanel.BackColor, cColor, 0.4f));
            g.DrawLine(cPen, 0, 0, 0, fHeight);

            // Bottom left corner.
            g.DrawArc(cPen, 0, panelBottom.Size.Height + fHeight - 16, 16, 16, 135, 45);
            cPen.Dispose();
        }

        /// <summary>Event handler for drawing and painting.</summary>
        protected void pictureBoxLogo_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            GraphicsPath cPath;
            float fWidth = pictureBoxLogo.Size.Width;
            float fHeight = pictureBoxLogo.Size.Height;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            cPath = new GraphicsPath();

            // Reduce points used for curvature.
            fWidth = fWidth - 45;
            fHeight = fHeight - 2;

            // The region removes the right 45 pixels, the bottom 2, and an 8-pixel left and
            // 6-pixel top margin, with an 8-radius curve at the top left. With a 188x38 logo, it
            // spans x 8–143 and y 6–36.
            cPath.AddLine(16, 6, fWidth, 6);
            cPath.AddLine(fWidth, 6, fWidth, fHeight);
            cPath.AddLine(fWidth, fHeight, 8, fHeight);
            cPath.AddLine(8, fHeight, 8, 14);
            cPath.AddArc(8, 6, 16, 16, 180, 90);
            cPath.CloseFigure();
            pictureBoxLogo.Region = new Region(cPath);
            cPath.Dispose();
        }
        #endregion
        #endregion
        #endregion
        #region  <<< Deal with server >>>
        /// <summary>
        /// Clean up any resources being used if applicable.
        /// </summary>
        private void DisposeComponents(
            )
        {
            // components owns the four image lists, so disposing it also releases them.
            if (components != null)
            {   // Clean up any resources being used if applicable.
                components.Dispose();
            }
            // Prevent unloading.
            System.GC.KeepAlive(this);
        }


        /// <summary>
        /// Get the brand.
        /// </summary>
        /// <returns>Custom or Pridelio brand.</returns>
        private string GetBrand()
        {
            // Reads HKLM, so the result is the same for every user. A missing key gives "". A
            // value that is absent gives "", and a value that is not a string gives null.
            RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Pridelio\Shared Components\ClassroomChanger");
            string strValue;
            // Read brand.
            if (key != null)
            {
                strValue = key.GetValue("InstalledProduct", "") as string;
                key.Close();
            }
            else
            {
                strValue = "";
            }
            // Prevent unloading.
            System.GC.KeepAlive(this);
            return strValue;
        }
        #endregion
        /// <summary>
        /// Get initialized.
        /// </summary>
        protected void InitializeComponent(
)
        {
            this.components = new System.ComponentModel.Container();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelCorner = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelCaption = new System.Windows.Forms.Label();
            this.pictureBoxMaximize = new System.Windows.Forms.PictureBox();
            this.pictureBoxClose = new System.Windows.Forms.PictureBox();
            this.pictureBoxMinimize = new System.Windows.Forms.PictureBox();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.imageListMinimize = new System.Windows.Forms.ImageList(this.components);
            this.imageListRestore = new System.Windows.Forms.ImageList(this.components);
            this.imageListMaximize = new System.Windows.Forms.ImageList(this.components);
            this.imageListClose = new System.Windows.Forms.ImageList(this.components);
        }

        /// <summary>
        /// Lay out the form elements.
        /// </summary>
        protected void InitializeComponents()
        {
            // Every position and size here is computed from ClientSize, SizeGripStyle, MaximizeBox
            // and MinimizeBox at the moment of the call. Anchors keep the layout in step
            // afterwards, but later changes to those properties are not reflected.
            System.Resources.ResourceManager cResources = new System.Resources.ResourceManager(typeof(PridelioFormTemplate));
            panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.panelBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(196)))), ((int)(((byte)(59)))));
            // The resize cursors are set only when a size grip is allowed. The mouse handlers
            // check SizeGripStyle again on each event.
            if (this.SizeGripStyle != System.Windows.Forms.SizeGripStyle.Hide)
                this.panelBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panelBottom.Location = new System.Drawing.Point(0, this.ClientSize.Height - 4);
            this.panelBottom.Name = "panelBottom";
            // The bottom strip stops 16 pixels short of the right edge, where panelCorner takes
            // over.
            this.panelBottom.Size = new System.Drawing.Size(this.ClientSize.Width - 16, 4);
            this.panelBottom.TabIndex = 13;
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
            this.panelBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseUp);
            this.panelBottom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseMove);
            this.panelBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseDown);
            // 
            // panelCorner
            // 
            this.panelCorner.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.panelCorner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(196)))), ((int)(((byte)(59)))));
            if (this.SizeGripStyle != System.Windows.Forms.SizeGripStyle.Hide)
                this.panelCorner.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            // This is a 16x16 square in the bottom-right corner. For a 400x300 client it sits at
            // (384,284).
            this.panelCorner.Location = new System.Drawing.Point(this.ClientSize.Width - 16, this.ClientSize.Height - 16);
            this.panelCorner.Name = "panelCorner";
            this.panelCorner.Size = new System.Drawing.Size(16, 16);
            this.panelCorner.TabIndex = 12;
            this.panelCorner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseUp);
            this.panelCorner.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCorner_Paint);
            this.panelCorner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseMove);
            this.panelCorner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseDown);
            // 
            // panelRight
            // 
            this.panelRight.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right)));
            this.panelRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(196)))), ((int)(((byte)(59)))));
            if (this.SizeGripStyle != System.Windows.Forms.SizeGripStyle.Hide)
                this.panelRight.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panelRight.Location = new System.Drawing.Point(this.ClientSize.Width - 4, 40);
            this.panelRight.Name = "panelRight";
            // The strip runs from y=40 to ClientHeight-16. For a 300-high client, 40+244 is 284,
            // which is exactly panelCorner's top.
            this.panelRight.Size = new System.Drawing.Size(4, this.ClientSize.Height - 56);
            this.panelRight.TabIndex = 11;
            this.panelRight.Paint += new System.Windows.Forms.PaintEventHandler(this.panelRight_Paint);
            this.panelRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseUp);
            this.panelRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseMove);
            this.panelRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCorner_MouseDown);
            // 
            // panelLeft
            // 
            this.panelLeft.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)));
            this.panelLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.panelLeft.Location = new System.Drawing.Point(0, 40);
            this.panelLeft.Name = "panelLeft";
            // This ends at ClientHeight-4, the top of panelBottom. It has no resize handlers.
            this.panelLeft.Size = new System.Drawing.Size(4, this.ClientSize.Height - 44);
            this.panelLeft.TabIndex = 0;
            this.panelLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.panelLeft_Paint);
            // 
            // panelTop
            // 
            this.panelTop.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(196)))), ((int)(((byte)(59)))));
            this.panelTop.Controls.Add(this.labelCaption);
            // When MaximizeBox or MinimizeBox is off, that button is never added to panelTop and
            // so never appears. The ControlBox setter only changes visibility.
            if (MaximizeBox) this.panelTop.Controls.Add(this.pictureBoxMaximize);
            this.panelTop.Controls.Add(this.pictureBoxClose);
            if (MinimizeBox) this.panelTop.Controls.Add(this.pictureBoxMinimize);
            this.panelTop.Controls.Add(this.pictureBoxLogo);
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(this.ClientSize.Width, 40);
            this.panelTop.TabIndex = 10;
            this.panelTop.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTop_Paint);
            // Double-clicking the title strip or caption reuses the maximize click handler, which
            // toggles between maximized and normal.
            this.panelTop.DoubleClick += new System.EventHandler(this.pictureBoxMaximize_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.labelCaption.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelCaption.Location = new System.Drawing.Point(188 - 32, 14);
            this.labelCaption.Name = "labelCaption";
            // The label starts at 156 and ends 101 pixels before the right edge. Its width is
            // ClientWidth-257, which goes negative for clients narrower than 257.
            this.labelCaption.Size = new System.Drawing.Size(this.ClientSize.Width - 69 - 188, 16);
            this.labelCaption.TabIndex = 13;
            this.labelCaption.DoubleClick += new System.EventHandler(this.pictureBoxMaximize_Click);
            // 
            // pictureBoxMaximize
            // 
            this.pictureBoxMaximize.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pictureBoxMaximize.Image = ((System.Drawing.Image)(cResources.GetObject("pictureBoxMaximize.Image")));
            this.pictureBoxMaximize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxMaximize.Location = new System.Drawing.Point(this.ClientSize.Width - 47, 13);
            this.pictureBoxMaximize.Name = "pictureBoxMaximize";
            this.pictureBoxMaximize.Size = new System.Drawing.Size(19, 16);
            this.pictureBoxMaximize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxMaximize.TabIndex = 12;
            this.pictureBoxMaximize.TabStop = false;
            this.pictureBoxMaximize.Click += new System.EventHandler(this.pictureBoxMaximize_Click);
            this.pictureBoxMaximize.MouseEnter += new System.EventHandler(this.pictureBoxMaximize_MouseEnter);
            this.pictureBoxMaximize.MouseLeave += new System.EventHandler(this.pictureBoxMaximize_MouseLeave);
            this.pictureBoxMaximize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMaximize_MouseDown);
            // 
            // pictureBoxClose
            // 
            this.pictureBoxClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pictureBoxClose.Image = ((System.Drawing.Image)(cResources.GetObject("pictureBoxClose.Image")));
            this.pictureBoxClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            // The buttons sit 22 pixels apart, at W-69, W-47 and W-25. Each is 19 wide, leaving a
            // 3-pixel gap.
            this.pictureBoxClose.Location = new System.Drawing.Point(this.ClientSize.Width - 25, 13);
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.Size = new System.Drawing.Size(19, 16);
            this.pictureBoxClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxClose.TabIndex = 11;
            this.pictureBoxClose.TabStop = false;
            this.pictureBoxClose.Click += new System.EventHandler(this.pictureBoxClose_Click);
            this.pictureBoxClose.MouseEnter += new System.EventHandler(this.pictureBoxClose_MouseEnter);
            this.pictureBoxClose.MouseLeave += new System.EventHandler(this.pictureBoxClose_MouseLeave);
            this.pictureBoxClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxClose_MouseDown);
            // 
            // pictureBoxMinimize
            // 
            this.pictureBoxMinimize.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pictureBoxMinimize.Image = ((System.Drawing.Image)(cResources.GetObject("pictureBoxMinimize.Image")));
            this.pictureBoxMinimize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxMinimize.Location = new System.Drawing.Point(this.ClientSize.Width - 69, 13);
            this.pictureBoxMinimize.Name = "pictureBoxMinimize";
            this.pictureBoxMinimize.Size = new System.Drawing.Size(19, 16);
            this.pictureBoxMinimize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxMinimize.TabIndex = 9;
            this.pictureBoxMinimize.TabStop = false;
            this.pictureBoxMinimize.Click += new System.EventHandler(this.pictureBoxMinimize_Click);
            this.pictureBoxMinimize.MouseEnter += new System.EventHandler(this.pictureBoxMinimize_MouseEnter);
            this.pictureBoxMinimize.MouseLeave += new System.EventHandler(this.pictureBoxMinimize_MouseLeave);
            this.pictureBoxMinimize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMinimize_MouseDown);
            // 
            // pictureBoxLogo
            // 
            if (GetBrand() == "FTE")
            {
                // Only the exact value "FTE" selects the alternate logo. Anything else, including
                // "" or null, uses the default logo.
                this.pictureBoxLogo.Image = ((System.Drawing.Image)(cResources.GetObject("pictureBoxLogoCyreTec.Image")));
            }
            else
            {
                this.pictureBoxLogo.Image = ((System.Drawing.Image)(cResources.GetObject("pictureBoxLogo.Image")));
            }
            this.pictureBoxLogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBoxLogo.Location = new System.Drawing.Point(5, 8);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(188, 38);
            // AutoSize resizes the box to its image, so the 188x38 here is replaced by the image
            // size. The logo's paint region is computed from that.
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxLogo.TabIndex = 1;
            this.pictureBoxLogo.TabStop = false;
            this.pictureBoxLogo.Visible = true;
            this.pictureBoxLogo.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxLogo_Paint);
            // 
            // imageListMinimize
            // 
            this.imageListMinimize.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            // Every list uses 19x16 images, the same size as the buttons. All three states of a
            // button therefore fit without scaling.
            this.imageListMinimize.ImageSize = new Size(19, 16);
            this.imageListMinimize.ImageStream = ((System.Windows.Forms.ImageListStreamer)(cResources.GetObject("imageListMinimize.ImageStream")));
            this.imageListMinimize.TransparentColor = Color.Transparent;
            // 
            // imageListRestore
            // 
            this.imageListRestore.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListRestore.ImageSize = new Size(19, 16);
            this.imageListRestore.ImageStream = ((System.Windows.Forms.ImageListStreamer)(cResources.GetObject("imageListRestore.ImageStream")));
            this.imageListRestore.TransparentColor = Color.Transparent;
            // 
            // imageListMaximize
            // 
            this.imageListMaximize.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListMaximize.ImageSize = new Size(19, 16);
            this.imageListMaximize.ImageStream = ((System.Windows.Forms.ImageListStreamer)(cResources.GetObject("imageListMaximize.ImageStream")));
            this.imageListMaximize.TransparentColor = Color.Transparent;
            // 
            // imageListClose
            // 
            this.imageListClose.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListClose.ImageSize = new Size(19, 16);
            this.imageListClose.ImageStream = ((System.Windows.Forms.ImageListStreamer)(cResources.GetObject("imageListClose.ImageStream")));
            this.imageListClose.TransparentColor = Color.Transparent;
            // 
            // PridelioFormTemplate
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelCorner);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelTop);
            // Windows draws no frame or caption. The panels above supply the title bar, borders
            // and resizing, and the region set in OnPaint supplies the rounded shape.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PridelioFormTemplate";
            // This is the handler that builds the rounded region, and it runs on every repaint of
            // the form.
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
