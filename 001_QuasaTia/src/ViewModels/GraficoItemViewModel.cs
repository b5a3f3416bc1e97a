/*
 * Declares an empty view-model class that has no members of its own.
 */
using QuasaTia.Classes;
using QuasaTia.Models;

namespace QuasaTia.ViewModels
{
    public class GraficoItemViewModel
    {
    }
}
