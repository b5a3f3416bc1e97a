/*
 * Strategy grade row whose command opens a dialog with Descripcion as the title and the NotaAH
 * grade as the message.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using QuasaTia.Models;
using QuasaTia.Services;

namespace QuasaTia.ViewModels
{
    public class EvaluacionEstrategiaAHItemViewModel : Detalle_CalificacionOE_AH
    {
        public EvaluacionEstrategiaAHItemViewModel() 
        {
        }

        public ICommand EvaLuacionOE
        {
            get
            {
                // A new command and DialogService are created on each read; a grade of 85 reads
                // "Nota:85".
                return new RelayCommand(async () => await new DialogService().ShowMessage(Descripcion, $"Nota:{NotaAH}"));
            }
        }
    }
}
