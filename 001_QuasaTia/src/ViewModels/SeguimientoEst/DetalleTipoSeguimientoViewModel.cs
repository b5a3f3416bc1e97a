/*
 * Loads the detail lines for one follow-up option of a student, shown in the detail popup. The
 * constructor stores the student code and option code, creates the services and the empty
 * DetalleTipoSeguimiento collection, then starts LoadDetalleSeguimiento. That method reads the
 * stored user and server parameters and requests opcion 2 for the given option code. On success,
 * ReloadResumen replaces the collection with one tappable item per returned row.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using QuasaTia.Classes;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Pages;
using QuasaTia.Services;

namespace QuasaTia.ViewModels.SeguimientoEst
{
    public class DetalleTipoSeguimientoViewModel : INotifyPropertyChanged
    {



        #region SERVICES

        private ApiService apiService;
        private DialogService dialogService;
        private NavigationService navigationService;

        #endregion

        #region  ATRIBUTES

        /// <summary>
        /// The student code and option code are the two values that select which detail rows the
        /// API returns.
        /// </summary>
        private string codigoEstudiante;
        public string descripcion { get; set; }

        public string nombreItem { get; set; }

        public string descripcionLarga { get; set; }
        private string opcionDetalle;


        #endregion

        #region  CONSTRUCTORS


        public event PropertyChangedEventHandler PropertyChanged;


        #region COLLECTIONS
        /// <summary>
        /// Bound collection; created once in the constructor and refilled in place.
        /// </summary>
        public ObservableCollection<DetalleTipoSeguimientoItemViewModel> DetalleTipoSeguimiento { get; set; }
        #endregion


        public DetalleTipoSeguimientoViewModel(string codigoEstudiante, string descripcion, string nombreItem, string descripcionLarga, string OpcionDetalle)
        {
            this.codigoEstudiante = codigoEstudiante;
            this.descripcion = descripcion;
            this.nombreItem = nombreItem;
            this.descripcionLarga = descripcionLarga;
            this.opcionDetalle = OpcionDetalle;
            this.apiService = new ApiService();
            this.dialogService = new DialogService();
            this.navigationService = new NavigationService();
            this.DetalleTipoSeguimiento = new ObservableCollection<DetalleTipoSeguimientoItemViewModel>();
            // LoadDetalleSeguimiento is async void, so the constructor returns as soon as the
            // request is awaited and the rows appear later.
            LoadDetalleSeguimiento();
        }

        #endregion

        private async void LoadDetalleSeguimiento()
        {
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var parametros = DataSQLite.Instancia.GetAllParam().FirstOrDefault();
            // Needs a stored user and parameter row, since the first of each is dereferenced
            // without a check. opcion 2 with CodigoSeguimientoOpc set to the card's OpcionDetalle
            // asks for that option's details, unlike the opcion 1 summary.
            string controller = $"/SeguimientoEstudiantes/API_APPSIS_SeguimientoEstudiante?CodigoEstudiante={codigoEstudiante}&username={user.UserName}&opcion={"2"}&CodigoSeguimientoOpc={opcionDetalle}";

            var response = await apiService.Get<DetalleTipoSeguimiento>(
                parametros.URLBase,
                "/api",
                controller,
                user.TokenType,
                user.AccessToken);

            // A failed call shows its message and leaves the collection empty.
            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                return;
            }
            // The cast requires Result to be a List<DetalleTipoSeguimiento>.
            this.ReloadResumen((List<DetalleTipoSeguimiento>)response.Result);
        }

        private void ReloadResumen(List<DetalleTipoSeguimiento> responseResult)
        {
            DetalleTipoSeguimiento.Clear();
            foreach (var ent in responseResult)
            {
                // OpcionDetalle is not carried into the items; an item's command reads only its
                // description texts.
                DetalleTipoSeguimiento.Add(new DetalleTipoSeguimientoItemViewModel
                {
                    NombreItem = ent.NombreItem,
                    Descripcion = ent.Descripcion,
                    CodigoEstudiante = ent.CodigoEstudiante,
                    Detalle = ent.Detalle,
                    DescripcionLarga = ent.DescripcionLarga,
                    Estado = ent.Estado,
                    Imagen = ent.Imagen,
                });
            }

        }

    }
}
