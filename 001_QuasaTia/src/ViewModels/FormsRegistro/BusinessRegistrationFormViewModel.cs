/*
 * Holds the values of a business registration form as plain auto-properties. It also exposes a
 * SubmitCommand that routes a button press, with its command parameter, to SubmitClicked.
 */
using Xamarin.Forms.Internals;

namespace QuasaTia.ViewModels.FormsRegistro
{
    /// <summary>
    /// Preserve(AllMembers) keeps every member through the Xamarin linker, so properties reached
    /// only through bindings are not stripped.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class BusinessRegistrationFormViewModel : BaseViewModel
    {
        public BusinessRegistrationFormViewModel()
        {
            SubmitCommand = new Xamarin.Forms.Command(SubmitClicked);
        }

        public string FullName { get; set; }

        public string BusinessName { get; set; }
        public string Business { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public Xamarin.Forms.Command SubmitCommand { get; set; }


        void SubmitClicked(object obj)
        {

        }
    }
}
