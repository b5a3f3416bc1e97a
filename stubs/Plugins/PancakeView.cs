// Stands in for Xamarin.Forms.PancakeView (XAML only: yummy:PancakeView).
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
    }
}
