// Stand-in for the Study Server, the separate product that commands the classroom's computers and
// can't be had here. Until it is ended, it announces its classroom name about once a second to the
// finder's port on the loopback address.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using CMCCommon;

namespace StudyServer
{
	internal class Program
	{
		private static void Main()
		{
			// Recorded as the program of its service, as an installer would, so that the service
			// can be started again.
			RegistryKey service = Registry.LocalMachine.CreateSubKey( "SYSTEM\\CurrentControlSet\\Services\\StudyServer" );
			service.SetValue( "ImagePath", "\"" + Process.GetCurrentProcess().MainModule.FileName + "\"" );
			service.Close();

			// The name is read once, when the server starts.
			RegistryKey settings = Registry.LocalMachine.CreateSubKey( CMCCommonDefs.GetSharedComponentsRegistryRoot() + "\\Study Server" );
			string name = settings.GetValue( "ServerName" ) as string;
			if( name == null )
			{
				// A fresh install serves under the computer's name.
				name = Environment.MachineName;
				settings.SetValue( "ServerName", name );
			}
			settings.Close();

			byte[] announcement = Encoding.UTF8.GetBytes( name );
			IPEndPoint finder = new IPEndPoint( IPAddress.Loopback, Roundabout.Finder.Port );
			UdpClient client = new UdpClient();
			while( true )
			{
				client.Send( announcement, announcement.Length, finder );
				Thread.Sleep( 1000 );
			}
		}
	}
}
