/*
 * Data holder for a country and its states. Preserve(AllMembers = true) keeps every member from
 * being stripped by the Xamarin linker.
 */
using Xamarin.Forms.Internals;

namespace QuasaTia.Models
{
    [Preserve(AllMembers = true)]
    public class CountryModel
    {

        public string Country { get; set; }
        public string[] States { get; set; }
    }
}
