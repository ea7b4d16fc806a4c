using System.Drawing;
using System.Windows.Forms;

namespace Pridelio
{
	/// <summary>
	/// Lets the user drag a form by its controls: pressing the left button on an added control and
	/// moving the mouse moves the form with it.
	/// </summary>
	public class GrabControl
	{
		private Form m_Form;
		private Point m_GrabPoint;

		public GrabControl( Form a_Form )
		{
			m_Form = a_Form;
		}

		public void AddControl( Control a_Control )
		{
			a_Control.MouseDown += new MouseEventHandler( Control_MouseDown );
			a_Control.MouseMove += new MouseEventHandler( Control_MouseMove );
		}

		private void Control_MouseDown( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
				m_GrabPoint = e.Location;
		}

		/// <summary>
		/// The control moves with the form, so the form follows until the pointer is back at the
		/// grabbed point of the control.
		/// </summary>
		private void Control_MouseMove( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
				m_Form.Location = new Point( m_Form.Left + e.X - m_GrabPoint.X, m_Form.Top + e.Y - m_GrabPoint.Y );
		}
	}
}
