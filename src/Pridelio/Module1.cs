using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.ServiceProcess;

namespace Pridelio
{
	/// <summary>
	/// Helpers shared by the frames and the program: colour blending, processes and services.
	/// </summary>
	internal class Module1
	{
		/// <summary>
		/// Moves a_Color toward a_Target by a_Fraction: 0 keeps it, 1 gives a_Target.
		/// </summary>
		public static Color MixColor( Color a_Color, Color a_Target, float a_Fraction )
		{
			return Color.FromArgb(
				(int)( a_Color.R + ( a_Target.R - a_Color.R ) * a_Fraction ),
				(int)( a_Color.G + ( a_Target.G - a_Color.G ) * a_Fraction ),
				(int)( a_Color.B + ( a_Target.B - a_Color.B ) * a_Fraction ) );
		}

		public static bool IsProcessRunning( string a_Name )
		{
			return Process.GetProcessesByName( a_Name ).Length > 0;
		}

		/// <summary>
		/// Adds the service, then every service that depends on it, and theirs in turn, each once.
		/// Stopping a service stops its dependents, so all of them must be started again, in this
		/// order.
		/// </summary>
		public static void GenerateStartServices( string a_Service, ref ArrayList a_Services )
		{
			if( a_Services.Contains( a_Service ) )
				return;

			a_Services.Add( a_Service );
			foreach( ServiceController dependent in new ServiceController( a_Service ).DependentServices )
				GenerateStartServices( dependent.ServiceName, ref a_Services );
		}

		/// <summary>
		/// Stops the service with its dependents and waits until it has stopped.
		/// </summary>
		public static void StopService( string a_Service )
		{
			ServiceController controller = new ServiceController( a_Service );
			controller.Stop();
			controller.WaitForStatus( ServiceControllerStatus.Stopped );
		}

		/// <summary>
		/// Starts the service and waits until it runs.
		/// </summary>
		public static void StartService( string a_Service )
		{
			ServiceController controller = new ServiceController( a_Service );
			controller.Start();
			controller.WaitForStatus( ServiceControllerStatus.Running );
		}
	}
}
