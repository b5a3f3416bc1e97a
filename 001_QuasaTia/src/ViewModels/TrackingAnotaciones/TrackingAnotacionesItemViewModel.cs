/*
 * An empty subclass of TrackingAnotacionesEst, used as the item type of the tracking list, so rows
 * are built from the model's own fields.
 */
using System.ComponentModel.Design;
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Models.TrackingAnotaciones;
using QuasaTia.Pages;
using QuasaTia.Services;

namespace QuasaTia.ViewModels.TrackingAnotaciones
{
    public class TrackingAnotacionesItemViewModel : TrackingAnotacionesEst

    {
        
    }

}
