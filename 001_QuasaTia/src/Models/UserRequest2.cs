/*
 * Request body carrying an email and a password.
 */
namespace QuasaTia.Models
{
    public class UserRequest2
    {
        public string Email { get; set; }

        public string Password { get; set; }
    }
}
