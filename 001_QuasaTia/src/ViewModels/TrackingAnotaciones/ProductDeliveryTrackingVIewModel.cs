/*
 * A serializable view model for one delivery-tracking entry: product name, description, status,
 * order id, image and a collection of tracking steps. Each property is backed by a private field
 * and calls NotifyPropertyChanged with its own name on every set, even when the value is
 * unchanged. The DataMember names map the properties to lowercase keys when serialized.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using QuasaTia.Models.TrackingAnotaciones;
using System.Collections.ObjectModel;
using Plugin.Connectivity;
using QuasaTia.Services;
using Xamarin.Forms.Internals;
using QuasaTia.Classes;
using QuasaTia.Models;

namespace QuasaTia.ViewModels.TrackingAnotaciones
{
    /// <summary>
    /// Preserve keeps all members through the linker, and DataContract limits serialization to
    /// members marked with DataMember.
    /// </summary>
    [Preserve(AllMembers = true)]
    [DataContract]
    public class ProductDeliveryTrackingViewModel : BaseViewModel
    {
        private string productName;
        private string description;
        private string status;
        private string orderId;
        private string productImage;
        /// <summary>
        /// Backing store for ProductDeliveryTrackings; replacing the whole collection notifies
        /// through the setter, while changes inside it are reported by the collection itself.
        /// </summary>
        private ObservableCollection<QuasaTia.Models.TrackingAnotaciones.ProductDeliveryTrackingModel> productDeliveryTrackings;

        [DataMember(Name = "productdeliverytrackings")]
        public ObservableCollection<ProductDeliveryTrackingModel> ProductDeliveryTrackings
        {
            get
            {
                return productDeliveryTrackings;
            }

            set
            {
                productDeliveryTrackings = value;
                this.NotifyPropertyChanged("ProductDeliveryTrackings");
            }
        }

        [DataMember(Name = "productimage")]
        public string ProductImage
        {
            get 
            { 
                // The stored value is a path relative to App.BaseImageUrl and the getter prefixes
                // it on each read, so setting "box.png" reads back as App.BaseImageUrl +
                // "box.png".
                return App.BaseImageUrl + productImage;
            }

            set
            {
                productImage = value;
                this.NotifyPropertyChanged("ProductImage");
            }
        }

        [DataMember(Name = "productname")]
        public string ProductName
        {
            get
            {
                return this.productName;
            }

            set
            {
                this.productName = value;
                this.NotifyPropertyChanged("ProductName");
            }
        }

        [DataMember(Name = "description")]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.NotifyPropertyChanged("Description");
            }
        }

        [DataMember(Name = "status")]
        public string Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
                this.NotifyPropertyChanged("Status");
            }
        }

        [DataMember(Name = "orderid")]
        public string OrderID
        {
            get
            {
                return orderId;
            }

            set
            {
                orderId = value;
                this.NotifyPropertyChanged("OrderID");
            }
        }
    }
}
