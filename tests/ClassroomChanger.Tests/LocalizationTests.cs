/*
 * Writes three language resource files into a folder of its own and checks how the program finds
 * and uses them. The tests cover the ids taken from the file names, the default text for a key a
 * file lacks, the start picking the file of the user's interface language, and a later change of
 * language retexting the open window. Each test runs with that folder as the current directory.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ClassroomChanger.GUI;
using Xunit;

namespace ClassroomChanger.Tests
{
	/// <summary>
	/// The language files in Localization beside the program, and the texts they give.
	/// </summary>
	public class LocalizationTests : IDisposable
	{
		private static readonly string m_Program = Path.Combine( TestSupport.Folder, "program" );
		/// <summary>
		/// Saved so that Dispose can restore them for the tests that run afterwards.
		/// </summary>
		private string m_Directory = Environment.CurrentDirectory;
		private CultureInfo m_Culture = Thread.CurrentThread.CurrentUICulture;

		/// <summary>
		/// Written once: the program keeps the files open once it has read them.
		/// </summary>
		static LocalizationTests()
		{
			if( Directory.Exists( m_Program ) )
				Directory.Delete( m_Program, true );
			Directory.CreateDirectory( Path.Combine( m_Program, "Localization" ) );
			Write( "de", "BTN_APPLY", "Anwenden" );
			Write( "fr", "BTN_APPLY", "Appliquer" );
			// Nothing between the dots: no id.
			Write( "", "BTN_APPLY", "None" );
		}

		public LocalizationTests()
		{
			TestSupport.ResetRegistry();
			Environment.CurrentDirectory = m_Program;
		}

		public void Dispose()
		{
			// Without this, the German or French texts chosen by a test would remain for the next
			// test's window.
			Strings.LocalizationClass = null;
			Environment.CurrentDirectory = m_Directory;
			Thread.CurrentThread.CurrentUICulture = m_Culture;
		}

		private static void Write( string a_Id, string a_Key, string a_Text )
		{
			// The id sits between the two dots of the file name, as in
			// ClassroomChangerLanguage.de.resources.
			using( ResourceWriter writer = new ResourceWriter( Path.Combine( m_Program, "Localization", "ClassroomChangerLanguage." + a_Id + ".resources" ) ) )
				writer.AddResource( a_Key, a_Text );
		}

		[Fact]
		public void AvailableLanguagesAreTheFilesIdsAndAMissingIdKeepsItsDefault()
		{
			SortedList languages = Localization.GetAvailable();

			// The keys come sorted, and the file with the empty id is not listed.
			Assert.Equal( new object[]{ "de", "fr" }, new ArrayList( languages.Keys ).ToArray() );
			Localization german = (Localization)languages[ "de" ];
			Assert.Equal( "Anwenden", german.GetString( "BTN_APPLY", "Apply" ) );
			// A key that the file lacks gives back the default passed in.
			Assert.Equal( "Classroom changer", german.GetString( "MAIN_CAPTION", "Classroom changer" ) );
		}

		[Fact]
		public void TheStartUsesTheUsersLanguageAndANewLanguageRetextsTheWindow()
		{
			// Main takes this culture's two-letter name, de, as the id to look up.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo( "de-DE" );

			TestSupport.RunProgram( delegate( Form a_Form )
			{
				Button apply = TestSupport.Find<Button>( a_Form, "buttonApply" );
				Assert.Equal( "Anwenden", apply.Text );
				Assert.Equal( "Classroom changer", TestSupport.Find<Label>( a_Form, "labelCaption" ).Text );

				// Setting the language while the window is open changes the button's text at once.
				Strings.LocalizationClass = (Localization)Localization.GetAvailable()[ "fr" ];
				Assert.Equal( "Appliquer", apply.Text );
			} );
		}
	}
}
