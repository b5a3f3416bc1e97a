/*
 * Student list item built on Requisitos data that offers two commands. SelectDatoStudentCommand
 * puts a new InfoStudenViewModel on the shared MainViewModel and then opens the student info page,
 * with IsEnabled false while the navigation is awaited. DatosDisplayCommand shows the student's
 * general data fields in an action sheet.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using QuasaTia.Models;
using QuasaTia.Services;
using Xamarin.Forms;

namespace QuasaTia.ViewModels
{
    public class DatosStudentItemViewModel : Requisitos, INotifyPropertyChanged
    {
        NavigationService navigationService;

        public event PropertyChangedEventHandler PropertyChanged;

        public DatosStudentItemViewModel()
        {
            navigationService = new NavigationService();

        }

        bool isenabled;

        /// <summary>
        /// Raises PropertyChanged only when the value changes, using nameof for the property name.
        /// </summary>
        public bool IsEnabled
        {
            get { return isenabled; }
            set
            {
                if (isenabled == value) return;
                isenabled = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnabled)));
            }
        }

        public ICommand SelectDatoStudentCommand
        {
            get
            {
                // A new command wrapping SelectStudent is built each time the property is read.
                return new RelayCommand(SelectStudent, false);
            }
        }

        async void SelectStudent()
        {
            IsEnabled = false;

            MainViewModel mainViewModel = MainViewModel.GetInstance();
            // InfoStudent is assigned before Navigate is called, so the page being opened can read
            // it from the shared MainViewModel.
            mainViewModel.InfoStudent = new InfoStudenViewModel(this.CodigoEstudiante, this.FullNameEncabezado);
            await navigationService.Navigate("InfoStudentPage");

            IsEnabled = true;
        }

        public ICommand DatosDisplayCommand
        {
            get
            {
                return new RelayCommand(Display, false);
            }
        }

        /// <summary>
        /// Shows nine data fields as the sheet's buttons, with "Cancel" and no destruction button;
        /// the returned choice is not awaited or used.
        /// </summary>
        public void Display()
        {
            var mainPage = Application.Current.MainPage;

            mainPage.DisplayActionSheet("Datos Generales", "Cancel", null, Codigo_Est_D, Nombre_Est_D, Carrera_Est_D, Pais_Est_D, Edad_Est_D, Residencia_Est_D, Cuarto_Est_D, Grupo_Est_D, Seccion_Est_D);
        }
    }
}
