/*
 * An empty service class with no members or behavior.
 */
namespace QuasaTia.Services
{
    public class DataService
    {
    }
}
