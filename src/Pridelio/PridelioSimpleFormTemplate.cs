/*
 * Provides a borderless form with its own title bar: a bordered panel holding a coloured top strip
 * and a bold title label. The constructor only creates those three controls and registers the
 * strip and label with a GrabControl. InitializeComponents lays them out later. It must run after
 * a derived form has added its own controls, because it grows the form by 24 pixels and shifts
 * those controls down to make room. Text is redirected to the title label.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Pridelio
{
	public class PridelioSimpleFormTemplate : System.Windows.Forms.Form
	{
		private Label labelTitle;
		private Panel panelBorder;
		private Panel panelTop;
		private string m_Title;
		public GrabControl m_Grab;
		private System.ComponentModel.Container components;

		/// <summary>
		/// If InitializeComponent or the GrabControl setup throws, overrideDispose stays false, and
		/// the finally block disposes the form before the exception propagates.
		/// </summary>
		public PridelioSimpleFormTemplate()
		{
			bool overrideDispose = false;
			try
			{
				InitializeComponent();

				m_Grab = new GrabControl(this);
				m_Grab.AddControl(panelTop);
				m_Grab.AddControl(labelTitle);
				
				GC.KeepAlive( this );
				overrideDispose = true;
			}
			finally
			{
				if( !overrideDispose ) base.Dispose( true );
			}
		}

		/// <summary>
		/// The title lives in m_Title and labelTitle rather than in the base Form text, so reading
		/// Text returns null until a value is set.
		/// </summary>
		public override string Text
		{
			get { return m_Title; }
			set
			{
				m_Title = value;
				// labelTitle is null before InitializeComponent runs, so an early assignment only
				// stores the title.
				if( labelTitle != null ) labelTitle.Text = value;
				GC.KeepAlive( this );
			}
		}

		private void DisposeComponents() { if( components != null ) components.Dispose(); GC.KeepAlive( this ); }

		/// <summary>
		/// Shifts the controls directly in a_Control by (x, y); nested children move with their
		/// parent. a_Control itself is not moved.
		/// </summary>
		private void MoveControls( Control a_Control, int x, int y )
		{
			System.Collections.IEnumerator en = a_Control.Controls.GetEnumerator();
			if( en.MoveNext() )
			{
				do
				{
					Control control = en.Current as Control;
					control.Location = new Point( control.Location.X + x, control.Location.Y + y );
				}
				while( en.MoveNext() );
			}

			GC.KeepAlive( this );
		}

		/// <summary>
		/// Only creates the controls; none of them is added to the form or sized until
		/// InitializeComponents runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelBorder = new System.Windows.Forms.Panel();
			this.panelTop = new System.Windows.Forms.Panel();
			this.labelTitle = new System.Windows.Forms.Label();
		}
		
		protected void InitializeComponents()
		{
			this.panelBorder.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			this.FormBorderStyle = FormBorderStyle.None;
			// A zero MaximumSize height means no limit, so it grows only when set. For example,
			// 400x140 becomes 400x164.
			if (this.MaximumSize.Height != 0) this.MaximumSize = new Size( this.MaximumSize.Width, this.MaximumSize.Height + 24 );
			this.ClientSize = new Size( ClientSize.Width, ClientSize.Height + 24 );
			this.MinimumSize = new Size( this.MinimumSize.Width, this.MinimumSize.Height + 24 );
			// Runs before panelBorder is added, so the shift reaches only the derived form's
			// controls: one at y 71 moves to y 95.
			MoveControls( this, 0, 24 );

			// 
			// panelBorder
			// 
			this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelBorder.Controls.Add(this.panelTop);
			this.panelBorder.Location = new System.Drawing.Point(0, 0);
			this.panelBorder.Name = "panelBorder";
			// Taken after the 24-pixel growth, so the border covers the whole enlarged form.
			this.panelBorder.Size = this.Size;
			this.panelBorder.TabIndex = 0;
			// 
			// panelTop
			// 
			this.panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(176)))), ((int)(((byte)(142)))));
			this.panelTop.Controls.Add(this.labelTitle);
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(this.Size.Width, 24);
			this.panelTop.TabIndex = 10;
			// 
			// labelTitle
			// 
			this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.Location = new System.Drawing.Point(8, 5);
			this.labelTitle.Name = "labelTitle";
			// Starting at x 8 with a width of the form width minus 16 leaves an 8-pixel margin on
			// both sides.
			this.labelTitle.Size = new System.Drawing.Size(this.Size.Width - 16, 16);
			this.labelTitle.TabIndex = 11;

			// 
			// PridelioSimpleFormTemplate
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
			this.Controls.Add(this.panelBorder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;			
			this.MaximizeBox = false;
			this.Name = "PridelioSimpleFormTemplate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panelBorder.ResumeLayout( false );
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout( false );
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose( bool a_Disposing ) { if( a_Disposing ) {try { DisposeComponents(); } finally { base.Dispose( true ); } } else base.Dispose( false );
		}
	}
}
