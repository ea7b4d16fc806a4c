/*
 * Lets Strings refresh a control's texts on the thread that owns it.
 */
using System.ComponentModel;

namespace ClassroomChanger.GUI
{
	internal interface ILocalizable : ISynchronizeInvoke
	{
		void InitializeStrings();
	}
}
