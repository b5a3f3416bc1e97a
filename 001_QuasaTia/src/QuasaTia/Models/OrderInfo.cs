namespace QuasaTia.Models
{
    public class OrderInfo
    {
        public int OrderID { get; set; }
        public string CustomerID { get; set; }
        public string ShipCity { get; set; }
    }
}
