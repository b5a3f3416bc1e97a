/*
 * Base class offering NotifyPropertyChanged. When no name is passed, it raises PropertyChanged
 * with the calling member's name, so a property setter can call it with no arguments.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;  
using Xamarin.Forms.Internals;

namespace QuasaTia.ViewModels
{
    [Preserve(AllMembers = true)]
    [DataContract]
    public class BaseViewModel : INotifyPropertyChanged
	{

		public event PropertyChangedEventHandler PropertyChanged; 
 		protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

	}
}
