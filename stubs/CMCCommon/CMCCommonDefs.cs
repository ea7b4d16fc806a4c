// Stand-in for the suite's shared library CMCCommon, which can't be had here: only the members
// that the program and the stand-in Study Server call.
namespace CMCCommon
{
	/// <summary>
	/// Registry roots of the installed components, each a key path under HKEY_LOCAL_MACHINE.
	/// </summary>
	public class CMCCommonDefs
	{
		public static string GetSharedComponentsRegistryRoot()
		{
			return "SOFTWARE\\Pridelio\\Shared Components";
		}

		public static string GetTutorRegistryRoot()
		{
			return "SOFTWARE\\Pridelio\\Study Tutor";
		}

		public static string GetStudentRegistryRoot()
		{
			return "SOFTWARE\\Pridelio\\Study Student";
		}
	}
}
