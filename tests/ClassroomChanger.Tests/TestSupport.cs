using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The windows share one display and the tests one registry.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace ClassroomChanger.Tests
{
	/// <summary>
	/// What the tests share: a registry of their own, the program's start, the processes that stand
	/// for the components, and ways to press on the program's controls.
	/// </summary>
	internal static class TestSupport
	{
		public const string Tutor = "SOFTWARE\\Pridelio\\Study Tutor\\Settings";
		public const string Student = "SOFTWARE\\Pridelio\\Study Student\\Settings";
		public const string StudyServer = "SOFTWARE\\Pridelio\\Shared Components\\Study Server";
		public const string Services = "SYSTEM\\CurrentControlSet\\Services";
		public static readonly string Folder = Path.Combine( Path.GetTempPath(), "ClassroomChanger.Tests" );

		static TestSupport()
		{
			// Mono reads it once, at the process's first registry access.
			Directory.CreateDirectory( Folder );
			Environment.SetEnvironmentVariable( "MONO_REGISTRY_PATH", Path.Combine( Folder, "registry" ) );
		}

		/// <summary>
		/// Removes what the components and their services stored.
		/// </summary>
		public static void ResetRegistry()
		{
			Registry.LocalMachine.DeleteSubKeyTree( "SOFTWARE\\Pridelio", false );
			Registry.LocalMachine.DeleteSubKeyTree( Services, false );
		}

		public static void SetValue( string a_Path, string a_Name, object a_Value )
		{
			RegistryKey key = Registry.LocalMachine.CreateSubKey( a_Path );
			key.SetValue( a_Name, a_Value );
			key.Close();
		}

		public static object GetValue( string a_Path, string a_Name )
		{
			return Registry.GetValue( "HKEY_LOCAL_MACHINE\\" + a_Path, a_Name, null );
		}

		/// <summary>
		/// A program that runs under a_Name until it is ended (a copy of sleep), as the command line
		/// that a service's ImagePath holds.
		/// </summary>
		public static string CommandLine( string a_Name )
		{
			string path = Path.Combine( Folder, a_Name );
			if( !File.Exists( path ) )
				File.Copy( "/bin/sleep", path );
			return path + " 600";
		}

		public static Process Start( string a_Name )
		{
			string[] commandLine = CommandLine( a_Name ).Split( ' ' );
			ProcessStartInfo info = new ProcessStartInfo( commandLine[ 0 ], commandLine[ 1 ] );
			info.UseShellExecute = false;
			return Process.Start( info );
		}

		public static void EndAll( params string[] a_Names )
		{
			foreach( string name in a_Names )
			{
				foreach( Process process in Process.GetProcessesByName( name ) )
				{
					process.Kill();
					process.WaitForExit();
				}
			}
		}

		/// <summary>
		/// Starts the program through its Main and hands its window to a_Use once the window waits
		/// for input. The window is closed afterwards where a_Use left it open.
		/// </summary>
		public static void RunProgram( Action<Form> a_Use )
		{
			ExceptionDispatchInfo failure = null;
			EventHandler idle = null;
			idle = delegate
			{
				Application.Idle -= idle;
				Form form = Application.OpenForms[ 0 ];
				try
				{
					a_Use( form );
				}
				catch( Exception e )
				{
					failure = ExceptionDispatchInfo.Capture( e );
				}
				if( !form.IsDisposed )
					form.Close();
			};
			Application.Idle += idle;
			try
			{
				typeof( Form1 ).Assembly.EntryPoint.Invoke( null, null );
			}
			finally
			{
				Application.Idle -= idle;
			}
			if( failure != null )
				failure.Throw();
		}

		/// <summary>
		/// Runs a_Action, closing each message box that it shows; returns their texts.
		/// </summary>
		public static List<string> CloseMessageBoxes( Action a_Action )
		{
			List<string> texts = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form[] forms = new Form[ Application.OpenForms.Count ];
				( (ICollection)Application.OpenForms ).CopyTo( forms, 0 );
				foreach( Form form in forms )
				{
					FieldInfo text = form.GetType().GetField( "msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance );
					if( text != null )
					{
						texts.Add( (string)text.GetValue( form ) );
						form.Close();
					}
				}
			};
			timer.Start();
			a_Action();
			timer.Dispose();
			return texts;
		}

		public static T Find<T>( Control a_Form, string a_Name ) where T : Control
		{
			return (T)a_Form.Controls.Find( a_Name, true )[ 0 ];
		}

		/// <summary>
		/// Raises a control's event as its input would, for example "MouseDown".
		/// </summary>
		public static void Raise( Control a_Control, string a_Event, EventArgs a_Args )
		{
			MethodInfo on = typeof( Control ).GetMethod( "On" + a_Event, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{ a_Args.GetType() }, null );
			on.Invoke( a_Control, new object[]{ a_Args } );
		}
	}
}
