using Xamarin.Forms;

namespace QuasaTia.Renderers
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {

        }
    }
}
