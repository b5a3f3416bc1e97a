/*
 * Loads a student's estado de cuenta rows, their detail lines and CargosBecas rows from the
 * server, and exposes them as bindable collections plus formatted totals. The constructor trims
 * the name and starts LoadCargosBecas without awaiting it; Refresh awaits the same loader under
 * IsRefreshing. The loader runs three GET requests one after another, each with the first stored
 * user's token and the first stored parameter row's base URL. It stops at the first failure after
 * showing that request's message. Each Reload method clears its collection before refilling it, so
 * a reload replaces rows rather than appending them.
 */
using GalaSoft.MvvmLight.Command;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuasaTia.Data;
using QuasaTia.Models;
using QuasaTia.Services;
using QuasaTia.Views;

namespace QuasaTia.ViewModels
{
    public class CargosBecasStudenViewModel : INotifyPropertyChanged
    {
        private ApiService apiService;
        private DataService dataService;
        private DialogService dialogService;
        private NavigationService navigationService;
        /// <summary>
        /// Backing field for NOMBREFULL.
        /// </summary>
        public string NombreF;
        /// <summary>
        /// Backing strings for Debitos, Creditos and Total_Estu, written by ReloadEstadoCuenta in
        /// the " 0.00 $" format.
        /// </summary>
        public string debitos;
        public string creditos;
        public string total_Estu;
        /// <summary>
        /// Saldo of the last estado de cuenta row seen; it keeps its previous value when a reload
        /// brings no rows.
        /// </summary>
        public decimal? tot;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The three collections are created once in the constructor and only cleared and refilled
        /// afterwards, so bindings to them stay valid across refreshes.
        /// </summary>
        public ObservableCollection<CargosBecasStudenItemViewModel> CARGOBECA { get; set; }
        public ObservableCollection<EstadoCuentaStudenitemViewModel> ESTADOCUENTA { get; set; }
        public ObservableCollection<EstadoCuenta_DetalleitemViewModel> EstadoCuentaDetalle { get; set; }

        private bool isRefreshing = false;
        private bool _isIndicator = false;
        private bool _isVisible = false;

        private string codigoEstudiante;

        public string fullName
        {
            set; get;
        }

        public CargosBecasStudenViewModel(string codigoEstudiante, string fullName)
        {
            this.codigoEstudiante = codigoEstudiante;
            // Assigned untrimmed first and then overwritten below; names longer than 25 characters
            // keep only the first 25, and a null fullName throws at Length.
            this.fullName = fullName;

            if (fullName.Length > 25)
            {
                this.fullName = fullName.Substring(0, 25);
            }
            else
            {
                this.fullName = fullName;
            }

            apiService = new ApiService();
            dialogService = new DialogService();
            navigationService = new NavigationService();
            dataService = new DataService();

            CARGOBECA = new ObservableCollection<CargosBecasStudenItemViewModel>();
            ESTADOCUENTA = new ObservableCollection<EstadoCuentaStudenitemViewModel>();
            EstadoCuentaDetalle = new ObservableCollection<EstadoCuenta_DetalleitemViewModel>();
            // Started without awaiting, so the constructor returns while the requests run;
            // IsIndicator shows progress meanwhile.
            LoadCargosBecas();
        }

        public string NOMBREFULL
        {
            get
            {
                return NombreF;
            }
            set
            {
                if (NombreF != value)
                {
                    NombreF = value;
                    OnPropertyChanged("NOMBREFULL");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the given name when anyone listens; the string properties of
        /// this class notify through it.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsRefreshing
        {
            get => isRefreshing;

            set
            {
                if (isRefreshing != value)
                {
                    isRefreshing = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsRefreshing"));
                    }
                }
            }
        }

        public bool IsIndicator
        {
            get => _isIndicator;

            set
            {
                if (_isIndicator != value)
                {
                    _isIndicator = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsIndicator"));
                    }
                }
            }
        }

        public bool IsVisible
        {
            get => _isVisible;

            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    //Notifica al UI que hubo un cambio en la propiedad.
                    if (PropertyChanged != null)
                    {
                        //Solo notificar que la propiedad cambio
                        PropertyChanged(this, new PropertyChangedEventArgs("IsVisible"));
                    }
                }
            }
        }

        public string Debitos
        {
            get
            {
                return debitos;
            }
            set
            {
                if (debitos != value)
                {
                    debitos = value;
                    OnPropertyChanged("Debitos");
                }
            }
        }

        public string Creditos
        {
            get
            {
                return creditos;
            }
            set
            {
                if (creditos != value)
                {
                    creditos = value;
                    OnPropertyChanged("Creditos");
                }
            }
        }

        public string Total_Estu
        {
            get
            {
                return total_Estu;
            }
            set
            {
                if (total_Estu != value)
                {
                    total_Estu = value;
                    OnPropertyChanged("Total_Estu");
                }
            }
        }


        //****************************
        //PETICION LOAD CARGOS BECAS 
        //****************************
        private async Task LoadCargosBecas()
        {
            // IsIndicator is set back to false on each early return and at the end.
            IsIndicator = true;

            if (!CrossConnectivity.Current.IsConnected)
            {
                await dialogService.ShowMessage("Error", "Revisa tú conexión a Internet.");
                IsIndicator = false;
                return;
            }

            // The first stored user and parameter row supply the token and base URL; both must
            // exist, since their members are read without null checks.
            var user = DataSQLite.Instancia.GetAllUser().FirstOrDefault();
            var param = DataSQLite.Instancia.GetAllParam().FirstOrDefault();

            //PETICION 1 para traer el estado de Cuenta
            string controllerEstadoCuenta = $"/CargosBecas/GetEstadoCuenta?id={codigoEstudiante}";

            // First request: the estado de cuenta rows, which also drive the three totals.
            var response2 = await apiService.Get<EstadoCuentaStudent>(param.URLBase, "/api", controllerEstadoCuenta, user.TokenType, user.AccessToken);

            if (!response2.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response2.Message);
                IsIndicator = false;
                return;
            }

            // Result is cast to a list of the requested model, which Get is relied on to return on
            // success.
            ReloadEstadoCuenta((List<EstadoCuentaStudent>)response2.Result);

            //PETICION PARA TRAER DETALLE ESTADO DE CUENTA PARA EL ESTUDIANTE
            string controllerDetalle = $"/CargosBecas/sp_DetalleEstadoCuentaEstudiante?CodigoEstudiante={codigoEstudiante}";

            // Second request: the detail lines for the same student code.
            var response3 = await apiService.Get<EstadoCuenta_Detalle>(param.URLBase, "/api", controllerDetalle, user.TokenType, user.AccessToken);

            if (!response3.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response3.Message);
                IsIndicator = false;
                return;
            }

            ReloadEstadoCuenta_Detalle((List<EstadoCuenta_Detalle>)response3.Result);

            //PETICION 2
            string controller = $"/CargosBecas/{codigoEstudiante}";

            // Last request: the CargosBecas rows for the student, which fill CARGOBECA.
            var response = await apiService.Get<CargosBecas>(param.URLBase, "/api", controller, user.TokenType, user.AccessToken);

            if (!response.IsSuccess)
            {
                await dialogService.ShowMessage("Error", response.Message);
                IsIndicator = false;
                return;
            }

            ReloadCargos((List<CargosBecas>)response.Result);

            IsIndicator = false;
            // Reached only when all three requests succeeded, so a failure on a first load keeps
            // the content hidden; nothing shown here sets it back to false, so once shown it stays
            // shown after a later failed refresh.
            IsVisible = true;
        }

        /// <summary>
        /// Clears CARGOBECA and copies the fields of each model into a new item view model, so the
        /// collection mirrors the latest response.
        /// </summary>
        private void ReloadCargos(List<CargosBecas> result)
        {
            CARGOBECA.Clear();
            foreach (var cargoBeca in result)
            {
                this.CARGOBECA.Add(new CargosBecasStudenItemViewModel
                {
                    DescripcionFondo = cargoBeca.DescripcionFondo,
                    Total = cargoBeca.Total,
                    CodigoEstudiante = cargoBeca.CodigoEstudiante,
                    Ano = cargoBeca.Ano,
                    Monto = cargoBeca.Monto,
                    NombrePatrocinador = cargoBeca.NombrePatrocinador,
                });
            }
        }

        /// <summary>
        /// Clears and refills ESTADOCUENTA while building totals. Debits and credits are summed
        /// over all rows after conversion to double, but Total_Estu takes the Saldo of the last row
        /// only. Example: debits 10 and 5.5, credits 3 and 0, saldos 20 then 12.5 give Debitos "
        /// 15.50 $", Creditos " 3.00 $" and Total_Estu " 12.50 $".
        /// </summary>
        private void ReloadEstadoCuenta(List<EstadoCuentaStudent> result)
        {
            ESTADOCUENTA.Clear();
            double debitos = 0;
            double creditos = 0;
            foreach (var estadoCuenta in result)
            {

                ESTADOCUENTA.Add(new EstadoCuentaStudenitemViewModel
                {
                    Saldo = estadoCuenta.Saldo,
                    SaldoInicial = estadoCuenta.SaldoInicial,
                    Cuenta = estadoCuenta.Cuenta,
                    dpr_credol = estadoCuenta.dpr_credol,
                    dpr_debdol = estadoCuenta.dpr_debdol,
                    nom_nombre = estadoCuenta.nom_nombre,
                });
                tot = estadoCuenta.Saldo;
                debitos += Convert.ToDouble(estadoCuenta.dpr_debdol);
                creditos += Convert.ToDouble(estadoCuenta.dpr_credol);

            }

            // The leading space is a literal in the custom format " 0.00"; a null tot formats as
            // empty, leaving " $".
            Total_Estu = $"{tot: 0.00} $";
            Debitos = $"{debitos: 0.00} $";
            Creditos = $"{creditos: 0.00} $";

        }

        /// <summary>
        /// Clears EstadoCuentaDetalle and copies every field of each detail row into a new item
        /// view model; no totals are derived here.
        /// </summary>
        private void ReloadEstadoCuenta_Detalle(List<EstadoCuenta_Detalle> result)
        {
            EstadoCuentaDetalle.Clear();

            foreach (var estadoCuentaDetalle in result)
            {
                EstadoCuentaDetalle.Add(new EstadoCuenta_DetalleitemViewModel
                {
                    cia_codigo = estadoCuentaDetalle.cia_codigo,
                    salinieqd = estadoCuentaDetalle.salinieqd,
                    salinieql = estadoCuentaDetalle.salinieql,
                    cia_razon = estadoCuentaDetalle.cia_razon,
                    dpr_credol = estadoCuentaDetalle.dpr_credol,
                    dpr_crelem = estadoCuentaDetalle.dpr_crelem,
                    dpr_debdol = estadoCuentaDetalle.dpr_debdol,
                    dpr_deblem = estadoCuentaDetalle.dpr_deblem,
                    dpr_descripcion = estadoCuentaDetalle.dpr_descripcion,
                    dpr_docref = estadoCuentaDetalle.dpr_docref,
                    est_carne = estadoCuentaDetalle.est_carne,
                    est_nombre = estadoCuentaDetalle.est_nombre,
                    Moneda = estadoCuentaDetalle.Moneda,
                    mon_codigo = estadoCuentaDetalle.mon_codigo,
                    nom_codigo = estadoCuentaDetalle.nom_codigo,
                    Pai_nombre = estadoCuentaDetalle.Pai_nombre,
                    par_fecha = estadoCuentaDetalle.par_fecha,
                    tipo_cta = estadoCuentaDetalle.tipo_cta,
                    vou_correlativo = estadoCuentaDetalle.vou_correlativo,
                    vou_mes = estadoCuentaDetalle.vou_mes,
                    vou_modulo = estadoCuentaDetalle.vou_modulo,
                    vou_tipo = estadoCuentaDetalle.vou_tipo,
                    vou_year = estadoCuentaDetalle.vou_year,
                });
            }
        }

        //***************************
        //REFRESCAR SOLICITUDES
        //***************************

        public ICommand RefreshCommand
        {
            get
            {
                return new RelayCommand(Refresh);
            }
        }

        /// <summary>
        /// Being async void, it cannot be awaited by callers; IsRefreshing drives the
        /// pull-to-refresh indicator, while LoadCargosBecas handles IsIndicator on its own.
        /// </summary>
        public async void Refresh()
        {
            IsRefreshing = true;
            await LoadCargosBecas();
            IsRefreshing = false;
        }


    }
}
