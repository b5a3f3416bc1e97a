/*
 * Grid data holder that fills two order collections from OrderInfoRepository at construction,
 * requesting 50 rows for each, and tracks the grid's selected item. Both collection setters notify
 * through the base class's RaiseCollectionChanged, passing the property name.
 */
using System.Collections.ObjectModel;
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
	public class ViewModel : NotificationObject
	{
		#region Variables
		internal OrderInfoRepository order;
		private object dataGridSelectedItem;
		private ObservableCollection<OrderInfo> ordersInfo;
		private ObservableCollection<OrderInfo> orders;
		#endregion

		#region Constructor
		public ViewModel()
		{
			this.order = new OrderInfoRepository();
			// Both collections are requested with the same count, through two separate
			// GetOrderDetails calls.
			this.SetRowstoGenerate(50);
		}
		#endregion

		#region Properties
		public object DataGridSelectedItem
		{
			get
			{
				return dataGridSelectedItem;
			}
			set
			{
				dataGridSelectedItem = value;
				this.RaisePropertyChanged("DataGridSelectedItem");
			}
		}

		public ObservableCollection<OrderInfo> OrdersInfo
		{
			get
			{
				return ordersInfo;
			}
			set
			{
				this.ordersInfo = value;
				this.RaiseCollectionChanged("OrdersInfo");
			}
		}

		public ObservableCollection<OrderInfo> Orders
		{
			get
			{
				return orders;
			}
			set
			{
				this.orders = value;
				this.RaiseCollectionChanged("Orders");
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Assigns both properties, so each setter raises its notification; calling this again
		/// replaces the collections instead of adding to them.
		/// </summary>
		public void SetRowstoGenerate(int count)
		{
			this.OrdersInfo = order.GetOrderDetails(count);
			this.Orders = order.GetOrderDetails(count);
		}
		#endregion
	}
}
