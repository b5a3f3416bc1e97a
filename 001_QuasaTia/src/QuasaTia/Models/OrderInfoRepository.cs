using System.Collections.ObjectModel;

namespace QuasaTia.Models
{
    public class OrderInfoRepository
    {
        private readonly string[] clientes = { "ALFKI", "FRANS", "MEREP", "FOLKO", "SIMOB" };
        private readonly string[] ciudades = { "Berlin", "Madrid", "Cork", "Tegucigalpa", "Lyon" };

        public ObservableCollection<OrderInfo> GetOrderDetails(int count)
        {
            var orders = new ObservableCollection<OrderInfo>();
            for (int i = 0; i < count; i++)
            {
                orders.Add(new OrderInfo { OrderID = 1000 + i, CustomerID = clientes[i % clientes.Length], ShipCity = ciudades[i % ciudades.Length] });
            }
            return orders;
        }
    }
}
