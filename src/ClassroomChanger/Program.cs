using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using ClassroomChanger.GUI;

namespace ClassroomChanger
{
	internal class Program
	{
		/// <summary>
		/// Where a language file has the id of the user's language, its texts are used.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			SortedList languages = Localization.GetAvailable();
			string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			if( languages != null && languages.ContainsKey( culture ) )
				Strings.LocalizationClass = (Localization)languages[ culture ];

			Application.Run( new Form1() );
		}
	}
}
