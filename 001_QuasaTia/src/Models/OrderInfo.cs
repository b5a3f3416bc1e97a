/*
 * Empty type with no members, so its instances carry no data.
 */
namespace QuasaTia.Models
{
    public class OrderInfo
    {
    }
}
