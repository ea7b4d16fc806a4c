using System;
using System.Windows.Forms;

namespace ClassroomChanger
{
	internal class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.Run( new Form1() );
		}
	}
}
