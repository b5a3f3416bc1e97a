/*
 * Stored parameter row keyed by Id, holding the API base URL.
 */
using SQLite;

namespace QuasaTia.Models
{
    public class Parameter
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string URLBase { get; set; }
    }
}
