/*
 * Runs the program through its real Main, with the registry emptied before each test, and checks
 * its window inside RunProgram's callback while the window waits for input. The tests cover the
 * name shown upper-cased from the components' keys, the choice between a text field and a list of
 * announced servers, Escape reloading the stored name, and Apply either writing the name and
 * ending the student program or reporting a failed write in a message box and staying open.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ClassroomChanger.Tests
{
	/// <summary>
	/// The program's window as its Main opens it: the stored name, the servers found, Apply and
	/// Escape.
	/// </summary>
	public class Form1Tests
	{
		public Form1Tests()
		{
			// Each test starts with no stored names and no services, so a name left by an earlier
			// test can't show up.
			TestSupport.ResetRegistry();
		}

		[Fact]
		public void WindowShowsTheStoredNameUpperCased()
		{
			TestSupport.SetValue( TestSupport.Tutor, "Server", "room 12" );

			TestSupport.RunProgram( delegate( Form a_Form )
			{
				Assert.Equal( "Classroom changer", TestSupport.Find<Label>( a_Form, "labelCaption" ).Text );
				Assert.Equal( "ROOM 12", TestSupport.Find<TextBox>( a_Form, "textName" ).Text );
				// No server announced itself, so the plain field is shown.
				Assert.True( TestSupport.Find<TextBox>( a_Form, "textName" ).Visible );
				Assert.False( TestSupport.Find<ComboBox>( a_Form, "comboName" ).Visible );
			} );
		}

		[Fact]
		public void StudyServerNameWinsOverStudentOverTutorAndEscapeRestoresIt()
		{
			TestSupport.SetValue( TestSupport.Tutor, "Server", "tutor room" );
			TestSupport.SetValue( TestSupport.Student, "Server name", "student room" );

			TestSupport.RunProgram( delegate( Form a_Form )
			{
				TextBox name = TestSupport.Find<TextBox>( a_Form, "textName" );
				// Both the tutor and the student key hold a name, and the student's is the one
				// shown.
				Assert.Equal( "STUDENT ROOM", name.Text );

				// This key is written only after the window is open, so the name that Escape
				// brings back must be read again from the registry, and it wins over the other
				// two.
				TestSupport.SetValue( TestSupport.StudyServer, "ServerName", "server room" );
				name.Text = "typed";
				// (char)Keys.Escape is the escape character, 27, as a key press delivers it.
				TestSupport.Raise( name, "KeyPress", new KeyPressEventArgs( (char)Keys.Escape ) );
				Assert.Equal( "SERVER ROOM", name.Text );
			} );
		}

		[Fact]
		public void ServersAnnouncedDuringTheStartAreListedOnce()
		{
			// Shared with the sender thread, which keeps sending until the window has opened, so
			// announcements arrive all through the program's start.
			bool starting = true;
			Thread servers = new Thread( delegate()
			{
				UdpClient client = new UdpClient();
				IPEndPoint finder = new IPEndPoint( IPAddress.Loopback, Roundabout.Finder.Port );
				while( starting )
				{
					foreach( string name in new string[]{ "ROOM A", "ROOM B" } )
						client.Send( Encoding.UTF8.GetBytes( name ), name.Length, finder );
					Thread.Sleep( 100 );
				}
				client.Close();
			} );
			servers.Start();

			try
			{
				TestSupport.RunProgram( delegate( Form a_Form )
				{
					starting = false;
					ComboBox list = TestSupport.Find<ComboBox>( a_Form, "comboName" );
					// Each name was heard many times but appears once.
					Assert.Equal( new object[]{ "ROOM A", "ROOM B" }, new ArrayList( list.Items ).ToArray() );
					Assert.True( list.Visible );
					Assert.False( TestSupport.Find<TextBox>( a_Form, "textName" ).Visible );
				} );
			}
			finally
			{
				// Ends the sender even where RunProgram throws, so the foreground thread doesn't
				// keep the test run alive.
				starting = false;
				servers.Join();
			}
		}

		[Fact]
		public void ApplyWritesTheNameOfPresentComponentsAndEndsStudent()
		{
			TestSupport.SetValue( TestSupport.Tutor, "Server", "old room" );
			TestSupport.SetValue( TestSupport.Student, "Server name", "old room" );
			// Processes named Student and Tutor, copies of sleep, run as the components would.
			Process student = TestSupport.Start( "Student" );
			TestSupport.Start( "Tutor" );

			try
			{
				TestSupport.RunProgram( delegate( Form a_Form )
				{
					TestSupport.Find<TextBox>( a_Form, "textName" ).Text = "new room";
					Assert.Equal( new string[]{ "Classroom name changed succesfully!\n\nYou must restart Study Tutor application to use the changed server." },
						TestSupport.CloseMessageBoxes( TestSupport.Find<Button>( a_Form, "buttonApply" ).PerformClick ) );
					// A successful Apply closes the window.
					Assert.True( a_Form.IsDisposed );
				} );

				Assert.Equal( "NEW ROOM", TestSupport.GetValue( TestSupport.Tutor, "Server" ) );
				Assert.Equal( "NEW ROOM", TestSupport.GetValue( TestSupport.Student, "Server name" ) );
				// The server's key was unset before and stays unset.
				Assert.Null( TestSupport.GetValue( TestSupport.StudyServer, "ServerName" ) );
				// Apply ends the student program while the tutor program keeps running, which is
				// why the message tells the user to restart it.
				Assert.True( student.WaitForExit( 5000 ) );
				Assert.NotEmpty( Process.GetProcessesByName( "Tutor" ) );
			}
			finally
			{
				TestSupport.EndAll( "Student", "Tutor" );
			}
		}

		[Fact]
		public void ApplyThatCannotWriteAsksForAdministratorRightsAndStaysOpen()
		{
			TestSupport.SetValue( TestSupport.Tutor, "Server", "old room" );
			// Path of the file in which Mono keeps the tutor key's values, under the
			// MONO_REGISTRY_PATH folder that TestSupport sets, built lower-cased with forward
			// slashes.
			string values = Path.Combine( TestSupport.Folder, "registry", "LocalMachine", TestSupport.Tutor.ToLower().Replace( '\\', '/' ), "values.xml" );

			TestSupport.RunProgram( delegate( Form a_Form )
			{
				// Where values.xml is a folder, the key's values can't be saved.
				File.Delete( values );
				Directory.CreateDirectory( values );
				try
				{
					TestSupport.Find<TextBox>( a_Form, "textName" ).Text = "new room";
					Assert.Equal( new string[]{ "Changing classroom needs Administrator rights. Make sure you are logged in as an Administrator." },
						TestSupport.CloseMessageBoxes( TestSupport.Find<Button>( a_Form, "buttonApply" ).PerformClick ) );
					// A failed write leaves the window open for another try.
					Assert.False( a_Form.IsDisposed );
				}
				finally
				{
					// Lets Mono save the key, as it tries again later.
					Directory.Delete( values );
					Microsoft.Win32.Registry.LocalMachine.OpenSubKey( TestSupport.Tutor ).Flush();
				}
			} );
		}
	}
}
