/*
 * Builds an observable collection of count empty OrderInfo objects; a zero or negative count gives
 * an empty collection.
 */
using System.Collections.ObjectModel;

namespace QuasaTia.Models
{
    public class OrderInfoRepository
    {
        public ObservableCollection<OrderInfo> GetOrderDetails(int count)
        {
            var orders = new ObservableCollection<OrderInfo>();
            for (int i = 0; i < count; i++)
            {
                orders.Add(new OrderInfo());
            }
            return orders;
        }
    }
}
