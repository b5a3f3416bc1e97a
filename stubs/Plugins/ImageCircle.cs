// Stands in for ImageCircle.Forms.Plugin (XAML only: controls:CircleImage).
namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Xamarin.Forms.Image
    {
    }
}
