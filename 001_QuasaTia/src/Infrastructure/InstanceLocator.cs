/*
 * Hands out the single MainViewModel from GetInstance through a bindable Main property.
 */
using QuasaTia.ViewModels;

namespace QuasaTia.Infrastructure
{
    public class InstanceLocator
    {
        public MainViewModel Main
        {
            get { return MainViewModel.GetInstance(); }
        }
    }
}
