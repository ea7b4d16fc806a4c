/*
 * Registers four services whose programs are renamed copies of sleep, with StudyHelper depending
 * on StudyServer and StudyExtra on both. It then runs Module1's restart steps on StudyServer:
 * listing it with its dependents, stopping it, and starting each listed service again. Unrelated
 * has no link to the others and must be left running.
 */
using System.Collections;
using System.Diagnostics;
using Pridelio;
using Xunit;

namespace ClassroomChanger.Tests
{
	/// <summary>
	/// The Study Server restart of Apply, through the service manager's stand-in.
	/// </summary>
	public class ServiceTests
	{
		public ServiceTests()
		{
			TestSupport.ResetRegistry();
		}

		[Fact]
		public void RestartStopsAndStartsTheServiceWithItsDependentsEachOnce()
		{
			TestSupport.SetValue( TestSupport.Services + "\\StudyServer", "ImagePath", TestSupport.CommandLine( "StudyServer" ) );
			TestSupport.SetValue( TestSupport.Services + "\\StudyHelper", "ImagePath", TestSupport.CommandLine( "StudyHelper" ) );
			TestSupport.SetValue( TestSupport.Services + "\\StudyHelper", "DependOnService", new string[]{ "StudyServer" } );
			TestSupport.SetValue( TestSupport.Services + "\\StudyExtra", "ImagePath", TestSupport.CommandLine( "StudyExtra" ) );
			TestSupport.SetValue( TestSupport.Services + "\\StudyExtra", "DependOnService", new string[]{ "StudyHelper", "StudyServer" } );
			TestSupport.SetValue( TestSupport.Services + "\\Unrelated", "ImagePath", TestSupport.CommandLine( "Unrelated" ) );
			string[] names = { "StudyServer", "StudyHelper", "StudyExtra", "Unrelated" };
			Process[] before = new Process[ names.Length ];
			for( int i = 0; i < names.Length; i++ )
				before[ i ] = TestSupport.Start( names[ i ] );

			try
			{
				ArrayList services = new ArrayList();
				Module1.GenerateStartServices( "StudyServer", ref services );
				// StudyExtra is reached both directly and through StudyHelper, yet it is listed
				// once, so the count is 3, with StudyServer first.
				Assert.Equal( 3, services.Count );
				Assert.Equal( "StudyServer", services[ 0 ] );
				// The dependents come back with the lower-case names that the subkey enumeration
				// gives here, in no fixed order, so only their presence is checked.
				Assert.Contains( "studyhelper", services.ToArray() );
				Assert.Contains( "studyextra", services.ToArray() );

				Module1.StopService( "StudyServer" );
				for( int i = 0; i < 3; i++ )
					Assert.True( before[ i ].WaitForExit( 5000 ), names[ i ] );
				// Stopping the service ends its dependents as well, while Unrelated keeps running.
				Assert.False( before[ 3 ].HasExited );

				// Each start reads ImagePath and splits it at its first space into the program and
				// the argument 600.
				foreach( string service in services )
					Module1.StartService( service );
				for( int i = 0; i < 3; i++ )
					Assert.Single( Process.GetProcessesByName( names[ i ] ) );
			}
			finally
			{
				TestSupport.EndAll( names );
			}
		}
	}
}
