/*
 * Keeps a static list of ILocalizable objects and a current Localization, and pushes translated
 * texts to the registered objects. Registering calls InitializeStrings at once, and setting
 * LocalizationClass calls it again on all of them. Get falls back to the given default while no
 * Localization is set or the id is missing.
 */
using System.Collections;

namespace ClassroomChanger.GUI
{
	internal class Strings
	{
		public static string Get( string a_Id, string a_Default )
		{
			if( m_Class != null )
				return m_Class.GetString( a_Id, a_Default );
			else
				return a_Default;
		}

		public static Localization LocalizationClass
		{
			set
			{
				m_Class = value;
				InitializeAll();
			}
		}

		public static void AddLocalizationInterface( ILocalizable a_Interface )
		{
			if( m_Localizables == null )
				m_Localizables = new ArrayList();

			// There is no duplicate check, so an object added twice is refreshed twice.
			m_Localizables.Add( a_Interface );
			InitializeOne( a_Interface );
		}

		public static void RemoveLocalizationInterface( ILocalizable a_Interface )
		{
			if( m_Localizables != null )
				m_Localizables.Remove( a_Interface );
		}

		private static void InitializeAll()
		{
			if( m_Localizables != null )
			{
				IEnumerator en = m_Localizables.GetEnumerator();
				if( en.MoveNext() )
				{
					do
					{
						InitializeOne( en.Current as ILocalizable );
					}
					while( en.MoveNext() );
				}
			}
		}

		private delegate void delegateInitializeOne( ILocalizable a_Interface );

		private static void InitializeOne( ILocalizable a_Interface )
		{
			// From another thread the call is posted with BeginInvoke and re-enters InitializeOne
			// on the owner's thread, so it returns before the texts have changed.
			if( a_Interface.InvokeRequired )
				a_Interface.BeginInvoke( new delegateInitializeOne( InitializeOne ), new object[]{ a_Interface } );
			else
				a_Interface.InitializeStrings();
		}

		private static Localization m_Class = null;
		private static ArrayList m_Localizables = null;
	}
}
