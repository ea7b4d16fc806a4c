/*
 * Reads and writes values under HKEY_LOCAL_MACHINE, at paths built from the CMCCommonDefs registry
 * roots. Each call opens the key, does one read or write and closes the key again.
 */
using Microsoft.Win32;
using CMCCommon;

namespace ClassroomChanger.Settings
{
	internal class Registry
	{
		public static string REG_TUTOR()
		{
			return CMCCommonDefs.GetTutorRegistryRoot() + "\\Settings";
		}

		public static string REG_STUDENT()
		{
			return CMCCommonDefs.GetStudentRegistryRoot() + "\\Settings";
		}

		public static string REG_CMC()
		{
			return CMCCommonDefs.GetSharedComponentsRegistryRoot() + "\\CMC";
		}

		public static string REG_ROUNDABOUT()
		{
			return CMCCommonDefs.GetSharedComponentsRegistryRoot() + "\\Study Server";
		}

		public static string REG_STUDENT_SERVERNAME = "Server name";
		public static string REG_TUTOR_SERVERNAME = "Server";
		public static string REG_CMC_CONNECTBYNAME = "ConnectByName";
		public static string REG_ROUND_SERVERNAME = "ServerName";

		/// <summary>
		/// Passed as the default to GetStr, so getting this same string back means the value was
		/// absent.
		/// </summary>
		public static string REG_XRD_INVALID_NAME = "NO_XRD_NAME_933567";

		public static string GetStr( string a_Path, string a_Key, string a_DefaultValue )
		{
			string str;
			RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( a_Path );
			if( key != null )
			{
				// A value that exists but is not a string yields null here, not the default.
				str = key.GetValue( a_Key, a_DefaultValue ) as string;
				key.Close();
			}
			else
				str = a_DefaultValue;

			return str;
		}

		public static string GetStr( string a_Path, string a_Key )
		{
			return GetStr( a_Path, a_Key, null );
		}

		public static void SetStr( string a_Path, string a_Key, string a_Value )
		{
			RegistryKey key;
			RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine;
			// Opening for writing and creating a missing key both need write access to HKLM;
			// failures reach the caller as exceptions, which Form1's apply handler catches.
			key = rootKey.OpenSubKey( a_Path, true );
			if( key == null )
			{
				key = rootKey.CreateSubKey( a_Path );
				// If the key still cannot be created, the value is quietly not written.
				if( key == null )
					return;
			}

			key.SetValue( a_Key, a_Value );
			key.Close();
		}

		public static void SetInt( string a_Path, string a_Key, int a_Value )
		{
			RegistryKey key;
			RegistryKey rootKey = Microsoft.Win32.Registry.LocalMachine;
			key = rootKey.OpenSubKey( a_Path, true );
			if( key == null )
			{
				key = rootKey.CreateSubKey( a_Path );
				if( key == null )
					return;
			}

			// An int is stored as a DWORD value.
			key.SetValue( a_Key, a_Value );
			key.Close();
		}
	}
}
