/*
 * One editable row in a grade-average calculation, which tells bindings about changes and supports
 * begin, cancel and end of an edit. BeginEdit uses reflection to snapshot every writable declared
 * property. CancelEdit writes that snapshot back. EndEdit drops the snapshot and passes the row's
 * activity code and grade, capped at 100, to CalculoPromClases on the shared MainViewModel
 * instance. Only iTotal, Nota, Creditos, iCodigoActividadAcademica and iDescripcionActividad raise
 * PropertyChanged; the other properties are plain auto-properties.
 */
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using QuasaTia.ViewModels;

namespace QuasaTia.Models
{
    public class ClasesCalculoPromedio : INotifyPropertyChanged, IEditableObject
    {
        /// <summary>
        /// These fields back only the i-prefixed properties. CodigoActividadAcademica and
        /// DescripcionActividad are separate auto-properties, so setting one of a pair leaves the
        /// other unchanged.
        /// </summary>
        string codigoActividadAcademica;
        string descripcionActividad;

        public string iCreditos { get; set; }
        public string CodigoActividadAcademica { get; set; }
        public string DescripcionActividad { get; set; }
        public decimal? Total { get; set; }

        /// <summary>
        /// These private auto-properties back Nota and iTotal. Because they are properties, BackUp
        /// captures them as well as their public wrappers.
        /// </summary>
        decimal? nota { get; set; }
        decimal? total { get; set; }
        decimal? creditos;

        public decimal? iTotal
        {
            get => total;

            set
            {
                total = value;
                RaisePropertyChanged(nameof(iTotal));
            }
        }
        public decimal? Nota
        {
            get => nota;
            set
            {
                nota = value;
                RaisePropertyChanged(nameof(Nota));
            }
        }
        public decimal? Creditos
        {
            get => creditos;

            set
            {
                creditos = value;
                RaisePropertyChanged(nameof(Creditos));
            }
        }

        public string iCodigoActividadAcademica
        {
            get => codigoActividadAcademica;

            set
            {
                codigoActividadAcademica = value;

                RaisePropertyChanged(nameof(iCodigoActividadAcademica));
            }
        }
        public string iDescripcionActividad
        {
            get => descripcionActividad;

            set
            {
                descripcionActividad = value;

                RaisePropertyChanged(nameof(iDescripcionActividad));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Holds the snapshot from BeginEdit. It is null when no edit is open.
        /// </summary>
        Dictionary<string, object> storedValues;

        /// <summary>
        /// Builds a dictionary from property name to current value.
        /// </summary>
        protected Dictionary<string, object> BackUp()
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // DeclaredProperties includes private members such as nota and total but not inherited
            // ones. A property without a setter is skipped by the CanWrite check, so it is never
            // restored.
            foreach (PropertyInfo property in GetType().GetTypeInfo().DeclaredProperties)
            {
                if (property.CanWrite)
                    dictionary.Add(property.Name, property.GetValue(this));
            }
            return dictionary;
        }

        public void BeginEdit()
        {
            // This replaces any earlier snapshot. A second BeginEdit without EndEdit moves the
            // restore point to the current values.
            storedValues = BackUp();
        }

        public void CancelEdit()
        {
            // Without a prior BeginEdit there is nothing to restore. The snapshot is not cleared
            // here, so a second CancelEdit restores the same values again. Restoring goes through
            // the setters, so the notifying properties raise PropertyChanged.
            if (storedValues == null)
                return;
            foreach (KeyValuePair<string, object> item in storedValues)
            {
                var property = GetType()
                .GetTypeInfo()
                .DeclaredProperties
                .FirstOrDefault(p => p.Name == item.Key);
                if (property != null)
                    property.SetValue(this, item.Value);
            }
        }

        public void EndEdit()
        {
            int notaMaxima = 100;
            if (storedValues != null)
            {
                // Discards the snapshot. After this, a later CancelEdit does nothing until
                // BeginEdit is called again.
                storedValues.Clear();
                storedValues = null;
            }
            // The code passed on is the CodigoActividadAcademica auto-property, not
            // iCodigoActividadAcademica.
            var instance = MainViewModel.GetInstance();
            instance.CalculoPromClases.CodActividad = CodigoActividadAcademica;
            var notaAct = Nota;
            // A grade above 100 is capped both in the value passed on and on the row: 120 becomes
            // 100, while 100 stays 100. A null Nota fails the comparison and is passed on as null.
            if (notaAct > notaMaxima)
            {
                notaAct = notaMaxima;
                Nota = notaMaxima;
            }
            instance.CalculoPromClases.NotaAct = notaAct;
            // Set only after CodActividad and NotaAct have been assigned.
            instance.CalculoPromClases.IsVisibleLoading = true;
        }
    }
}
