/*
 * Gives subclasses a shared way to raise property and collection change events. Each event is sent
 * with this object as sender, and only when a handler is attached.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuasaTia.ViewModels
{
    public class NotificationObject : INotifyPropertyChanged, INotifyCollectionChanged
    {
        public void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Always raises a Reset, which tells listeners to re-read the whole collection; propName
        /// is not placed in the event args.
        /// </summary>
        public void RaiseCollectionChanged(string propName)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }


        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
