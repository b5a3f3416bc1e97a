/*
 * Outcome of an ApiService call: a success flag, a message and an untyped result.
 */
namespace QuasaTia.Classes
{
    public class Response
    {
        public bool IsSuccess { get; set; }

        public string Message { get; set; }

        public object Result { get; set; }
    }
}
