/*
 * Grade row for one day whose command shows a dialog titled with FechaNotaAH, listing each module
 * description with its grade, then attendance and the day's grade.
 */
using GalaSoft.MvvmLight.Command;
using System.Linq;
using System.Windows.Input;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class EvaluacionPorModuloTRItemViewModel : DetalleCalificacionesTrabRut
    {
        public EvaluacionPorModuloTRItemViewModel() 
        {
        }

        public Xamarin.Forms.Color AlertColorCalif { get; set; }

        public ICommand HISTORIAListcommand
        {
            get
            {
                return new RelayCommand(HistoriaDia);
            }
        }

        async void HistoriaDia()
        {
            // The six grades are put in order so each can be matched by position to a description.
            var notas = new[] { N1, N2, N3, N4, N5, N6 };
            // Pairs description i with grade i from the shared MainViewModel, so there can be at
            // most six descriptions; e.g. "Tema: 8" per line.
            var detalle = MainViewModel.GetInstance().ModulosAH.DESCRIPCIONES.Select((d, i) => $"{d.FullDESC}: {notas[i]}");
            await new DialogService().ShowMessage(FechaNotaAH, string.Join("\n", detalle) + $"\nAsistencia: {Asistencia}\nCalificación: {CalificacionxDiaAH}");
        }
    }
}
