/*
 * Item type for the grade list. It adds nothing to ClasesCalculoPromedio and only gives ClasesProm
 * its own element type.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;

namespace QuasaTia.ViewModels
{
    public class CalculoPromedioItemViewModel : ClasesCalculoPromedio
    {
    }
}
