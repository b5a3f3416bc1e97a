/*
 * Empty type with no members.
 */
namespace QuasaTia.Models.TrackingAnotaciones
{
    public class ProductDeliveryTrackingModel
    {
    }
}
