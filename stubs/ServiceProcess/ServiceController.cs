// Stand-in for the Windows service manager, which is not on this machine (Mono's ServiceController
// throws NotImplementedException): only the members that Module1 uses. A service is the program
// named by ImagePath under HKLM\SYSTEM\CurrentControlSet\Services\<name>, and it counts as running
// while a process of the service's name runs.
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		Running = 4
	}

	public class ServiceController
	{
		private const string m_ServicesKey = "SYSTEM\\CurrentControlSet\\Services";
		private string m_ServiceName;

		public ServiceController( string a_ServiceName )
		{
			m_ServiceName = a_ServiceName;
		}

		public string ServiceName
		{
			get
			{
				return m_ServiceName;
			}
		}

		/// <summary>
		/// The services whose DependOnService lists this one.
		/// </summary>
		public ServiceController[] DependentServices
		{
			get
			{
				ArrayList dependents = new ArrayList();
				RegistryKey services = Registry.LocalMachine.OpenSubKey( m_ServicesKey );
				foreach( string name in services.GetSubKeyNames() )
				{
					RegistryKey service = services.OpenSubKey( name );
					string[] dependsOn = service.GetValue( "DependOnService" ) as string[];
					service.Close();
					if( dependsOn != null && Array.Exists( dependsOn, a_Name => string.Equals( a_Name, m_ServiceName, StringComparison.OrdinalIgnoreCase ) ) )
						dependents.Add( new ServiceController( name ) );
				}
				services.Close();
				return (ServiceController[])dependents.ToArray( typeof( ServiceController ) );
			}
		}

		/// <summary>
		/// Stops the dependent services, then ends the service's own processes.
		/// </summary>
		public void Stop()
		{
			foreach( ServiceController dependent in DependentServices )
				dependent.Stop();

			foreach( Process process in Process.GetProcessesByName( m_ServiceName ) )
				process.Kill();
		}

		/// <summary>
		/// Starts the service's program.
		/// </summary>
		public void Start()
		{
			RegistryKey service = Registry.LocalMachine.OpenSubKey( m_ServicesKey + "\\" + m_ServiceName );
			string imagePath = service.GetValue( "ImagePath" ) as string;
			service.Close();

			// ImagePath is a command line: the program, quoted where its path holds spaces, then
			// its arguments.
			string program = imagePath;
			string arguments = "";
			int split = imagePath.StartsWith( "\"" ) ? imagePath.IndexOf( '"', 1 ) : imagePath.IndexOf( ' ' );
			if( split > 0 )
			{
				program = imagePath.Substring( 0, split ).Trim( '"' );
				arguments = imagePath.Substring( split + 1 ).Trim();
			}

			ProcessStartInfo info = new ProcessStartInfo( program, arguments );
			info.UseShellExecute = false;
			Process.Start( info );
		}

		public void WaitForStatus( ServiceControllerStatus a_Status )
		{
			while( ( Process.GetProcessesByName( m_ServiceName ).Length > 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped ) != a_Status )
				Thread.Sleep( 100 );
		}
	}
}
