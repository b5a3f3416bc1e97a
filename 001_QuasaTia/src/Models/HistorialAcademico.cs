/*
 * Data holder for one period of a student's academic record, with text forms and a color for the
 * global average.
 */
using Xamarin.Forms;

namespace QuasaTia.Models
{
    public class HistorialAcademico
    {
        public int? Ano { get; set; }
        public int? Periodo { get; set; }
        public decimal? PromedioTrimestre { get; set; }
        public decimal? PromGlobal { get; set; }

        public string PeriodoF
        {
            get
            {
                return string.Format("{0}", Periodo);
            }
        }

        public string AnoF
        {
            get
            {
                return string.Format("{0}", Ano);
            }
        }

        /// <summary>
        /// Appends a percent sign: 88.5 gives "88.5 %", and null gives " %". PromGlobalF works the
        /// same way.
        /// </summary>
        public string PromedioTrimestreF
        {
            get
            {
                return string.Format("{0} %", PromedioTrimestre);
            }
        }

        public string PromGlobalF
        {
            get
            {
                return string.Format("{0} %", PromGlobal);
            }
        }

        /// <summary>
        /// 85 and above is green, anything lower is orange-red: 85 gives Green and 84.99 gives
        /// OrangeRed. A null PromGlobal fails the comparison and also gives OrangeRed.
        /// </summary>
        public Color AlertColorProm
        {
            get
            {
                var IndP = 85;
                if (PromGlobal >= IndP)
                {
                    return Color.Green;
                }
                else
                    return Color.OrangeRed;
            }
        }
    }
}
