/*
 * Defines an Entry subclass that adds no behavior beyond the base Entry.
 */
using Xamarin.Forms;

namespace QuasaTia.Controls
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {

        }
    }
}
