/*
 * Wraps a file-based ResourceManager for one culture, read from the Localization folder under the
 * current directory. GetCulture builds one for a given id, GetAvailable builds one for each
 * language file found, and GetString looks up a text with a fallback.
 */
using System;
using System.Resources;
using System.IO;

namespace ClassroomChanger
{
	internal class Localization
	{
		private ResourceManager m_Res;
		private string m_Culture;

		public  Localization()
		{
		}


		public static Localization GetCulture( string a_CultureId )
		{
			Localization listRet = new Localization();

			listRet.LoadResources( a_CultureId );

			return listRet;
		}

		public static System.Collections.SortedList GetAvailable()
		{
			System.Collections.SortedList listAvailable = null;
			DirectoryInfo d = new DirectoryInfo( ".\\Localization\\" );

			FileInfo[] files = d.GetFiles( "ClassroomChangerLanguage" + ".*.resources" );

			for( int i = 0; i < files.Length; i++ )
			{
				string cultureId = files[ i ].Name;

				// The prefix and suffix are stripped to get the id:
				// "ClassroomChangerLanguage.fr.resources" gives "fr".
				cultureId = cultureId.Replace("ClassroomChangerLanguage.", "");
				cultureId = cultureId.Replace(".resources", "");

				if( cultureId.Length > 0 )
				{
					Localization list = new Localization();
					list.LoadResources( cultureId );

					if( listAvailable == null )
						listAvailable = new System.Collections.SortedList();

					listAvailable.Add( cultureId, list );
				}
			}

			// Returns null, not an empty list, when no file matches.
			return listAvailable;
		}

		/// <summary>
		/// Returns a_Default when no resources are loaded or the id has no entry.
		/// </summary>
		public string GetString( string a_Id, string a_Default )
		{
			if( m_Res != null )
			{
				string str = m_Res.GetString( a_Id );
				GC.KeepAlive( this );
				if( str != null )
					return str;
			}

			return a_Default;
		}

		public string Culture
		{
			get
			{
				return m_Culture;
			}
		}

		public void LoadResources( string a_CultureId )
		{
			m_Culture = a_CultureId;
			string id = "ClassroomChangerLanguage." + a_CultureId;
			// The base name is built to match the file pattern that GetAvailable scans for.
			m_Res = ResourceManager.CreateFileBasedResourceManager( id, ".\\Localization\\", null );
			GC.KeepAlive( this );
		}
	}
}
