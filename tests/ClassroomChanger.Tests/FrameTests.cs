/*
 * Builds small forms from the two frame templates and checks what they add. Dragging the top strip
 * moves the form, and the maximize box and a double-click on the strip switch the window state.
 * The border panels resize the form only where the size grip is shown, and the simple template
 * shifts the form's own controls below its strip and grows the sizes to match. MixColor is checked
 * with traced numbers.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Pridelio;
using Xunit;

namespace ClassroomChanger.Tests
{
	/// <summary>
	/// The Pridelio frames as a program of the suite derives from them.
	/// </summary>
	public class FrameTests
	{
		/// <summary>
		/// Sets its size and grip before InitializeComponents, as a derived program would, and
		/// exposes the template's protected strip, corner, right border and maximize controls to
		/// the tests.
		/// </summary>
		private class Frame : PridelioFormTemplate
		{
			public Frame( SizeGripStyle a_Grip )
			{
				ClientSize = new Size( 300, 200 );
				SizeGripStyle = a_Grip;
				InitializeComponents();
			}

			public Panel Strip
			{
				get
				{
					return panelTop;
				}
			}

			public Control Corner
			{
				get
				{
					return panelCorner;
				}
			}

			public Control RightBorder
			{
				get
				{
					return panelRight;
				}
			}

			public Control Maximize
			{
				get
				{
					return pictureBoxMaximize;
				}
			}
		}

		private class SimpleForm : PridelioSimpleFormTemplate
		{
			public Button Button = new Button();
			public Panel Group = new Panel();
			public Label Inner = new Label();

			/// <summary>
			/// The controls and sizes are set before InitializeComponents so that the template
			/// finds and moves them. Text is set afterwards, and the title label still shows it.
			/// </summary>
			public SimpleForm( Size a_MaximumSize )
			{
				Button.Location = new Point( 10, 10 );
				Controls.Add( Button );
				Inner.Location = new Point( 5, 5 );
				Group.Controls.Add( Inner );
				Group.Location = new Point( 10, 40 );
				Controls.Add( Group );
				ClientSize = new Size( 200, 100 );
				MaximumSize = a_MaximumSize;
				InitializeComponents();
				Text = "Simple";
			}
		}

		public FrameTests()
		{
			TestSupport.ResetRegistry();
		}

		private static MouseEventArgs Mouse( MouseButtons a_Button, int a_X, int a_Y )
		{
			return new MouseEventArgs( a_Button, 1, a_X, a_Y, 0 );
		}

		[Fact]
		public void DraggingTheStripMovesTheForm()
		{
			using( Frame frame = new Frame( SizeGripStyle.Hide ) )
			{
				frame.StartPosition = FormStartPosition.Manual;
				frame.Location = new Point( 100, 100 );
				frame.Show();

				TestSupport.Raise( frame.Strip, "MouseDown", Mouse( MouseButtons.Left, 50, 10 ) );
				TestSupport.Raise( frame.Strip, "MouseMove", Mouse( MouseButtons.Left, 70, 25 ) );
				// The form moves by the pointer's distance from the grab point: 70 − 50 = 20
				// across and 25 − 10 = 15 down, so (100, 100) becomes (120, 115).
				Assert.Equal( new Point( 120, 115 ), frame.Location );

				// Without a button held, the mouse only passes over.
				TestSupport.Raise( frame.Strip, "MouseMove", Mouse( MouseButtons.None, 90, 40 ) );
				Assert.Equal( new Point( 120, 115 ), frame.Location );
			}
		}

		[Fact]
		public void MixColorMovesTowardTheSecondColour()
		{
			Color strip = Color.FromArgb( 247, 196, 59 );
			// Each channel moves by the fraction of its distance and is truncated: 247 − 49.4 =
			// 197.6 gives 197, 196 − 39.2 = 156.8 gives 156, and 59 − 11.8 = 47.2 gives 47.
			Assert.Equal( Color.FromArgb( 197, 156, 47 ), Module1.MixColor( strip, Color.Black, 0.2f ) );
			// Toward white: 247 + 8 × 0.4 = 250.2 gives 250, 196 + 59 × 0.4 = 219.6 gives 219, and
			// 59 + 196 × 0.4 = 137.4 gives 137.
			Assert.Equal( Color.FromArgb( 250, 219, 137 ), Module1.MixColor( strip, Color.White, 0.4f ) );
		}

		[Fact]
		public void SimpleFrameMovesTheControlsBelowItsStrip()
		{
			using( SimpleForm form = new SimpleForm( new Size( 400, 300 ) ) )
			{
				// The strip takes 24 pixels: the button moves from (10, 10) to (10, 34), and the
				// client and maximum heights grow by the same 24.
				Assert.Equal( new Point( 10, 34 ), form.Button.Location );
				// A nested control moves with its parent and keeps its place inside it.
				Assert.Equal( new Point( 10, 64 ), form.Group.Location );
				Assert.Equal( new Point( 5, 5 ), form.Inner.Location );
				Assert.Equal( new Size( 200, 124 ), form.ClientSize );
				Assert.Equal( new Size( 400, 324 ), form.MaximumSize );
				Assert.Equal( "Simple", TestSupport.Find<Label>( form, "labelTitle" ).Text );
			}

			// A maximum height alone grows as well; the width stays unlimited.
			using( SimpleForm form = new SimpleForm( new Size( 0, 300 ) ) )
			{
				// A maximum of 0 means no limit in Windows Forms, so the width stays 0 while the
				// height becomes 300 + 24.
				Assert.Equal( new Size( 0, 324 ), form.MaximumSize );
			}
		}

		[Fact]
		public void MaximizeSwitchesBetweenMaximizedAndNormal()
		{
			// Not shown: without a window manager under Xvfb, the window itself stays as it is.
			using( Frame frame = new Frame( SizeGripStyle.Show ) )
			{
				TestSupport.Raise( frame.Maximize, "Click", new MouseEventArgs( MouseButtons.Left, 1, 5, 5, 0 ) );
				Assert.Equal( FormWindowState.Maximized, frame.WindowState );
				// The double-click on the strip undoes the maximize.
				TestSupport.Raise( frame.Strip, "DoubleClick", new MouseEventArgs( MouseButtons.Left, 2, 5, 5, 0 ) );
				Assert.Equal( FormWindowState.Normal, frame.WindowState );
			}
		}

		[Fact]
		public void BordersResizeTheFormOnlyWhereTheGripIsShown()
		{
			using( Frame frame = new Frame( SizeGripStyle.Show ) )
			{
				frame.Show();
				Size size = frame.Size;

				// Dragging the corner from (5, 5) to (25, 15) grows the form by 20 across and 10
				// down, and MouseUp ends the drag.
				TestSupport.Raise( frame.Corner, "MouseDown", Mouse( MouseButtons.Left, 5, 5 ) );
				TestSupport.Raise( frame.Corner, "MouseMove", Mouse( MouseButtons.Left, 25, 15 ) );
				TestSupport.Raise( frame.Corner, "MouseUp", Mouse( MouseButtons.Left, 25, 15 ) );
				Assert.Equal( new Size( size.Width + 20, size.Height + 10 ), frame.Size );

				// The right border resizes across only. Moves closer than 5 ms to the last are
				// passed over.
				Thread.Sleep( 10 );
				TestSupport.Raise( frame.RightBorder, "MouseDown", Mouse( MouseButtons.Left, 2, 5 ) );
				TestSupport.Raise( frame.RightBorder, "MouseMove", Mouse( MouseButtons.Left, 12, 30 ) );
				TestSupport.Raise( frame.RightBorder, "MouseUp", Mouse( MouseButtons.Left, 12, 30 ) );
				// The move from (2, 5) to (12, 30) adds 10 across only, so the width ends 20 + 10
				// above the start and the height keeps its earlier 10.
				Assert.Equal( new Size( size.Width + 30, size.Height + 10 ), frame.Size );
			}

			using( Frame frame = new Frame( SizeGripStyle.Hide ) )
			{
				frame.Show();
				Size size = frame.Size;
				TestSupport.Raise( frame.Corner, "MouseDown", Mouse( MouseButtons.Left, 5, 5 ) );
				TestSupport.Raise( frame.Corner, "MouseMove", Mouse( MouseButtons.Left, 25, 15 ) );
				// With the grip hidden, the same corner drag leaves the size unchanged.
				Assert.Equal( size, frame.Size );
			}
		}
	}
}
