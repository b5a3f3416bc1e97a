/*
 * Data holder for up to ten strategy-evaluation grades of a student in a module, with total,
 * average and count. Each IVNota property turns its grade into a visibility flag. A grade of
 * exactly 0.1 gives false, and any other value gives true.
 */
namespace QuasaTia.Models
{
    public class EvaluacionEstrategiaAH
    {
        public int? IdNotaQuiz { get; set; }
        public string CodigoModulo { get; set; }
        public string CodigoEstudiante { get; set; }
        public string Nombre { get; set; }
        public decimal? Nota1 { get; set; }
        public decimal? Nota2 { get; set; }
        public decimal? Nota3 { get; set; }
        public decimal? Nota4 { get; set; }
        public decimal? Nota5 { get; set; }
        public decimal? Nota6 { get; set; }
        public decimal? Nota7 { get; set; }
        public decimal? Nota8 { get; set; }
        public decimal? Nota9 { get; set; }
        public decimal? Nota10 { get; set; }
        public decimal? Total { get; set; }
        public decimal? Promedio { get; set; }
        public int? Cantidad { get; set; }

        /// <summary>
        /// The grade goes through its text form to double. ToString and double.Parse both use the
        /// current culture, so the value survives the round trip, and 0.10 and 0.1 both become 0.1.
        /// A null Nota1 becomes empty text, and double.Parse then throws FormatException.
        /// </summary>
        public bool IVNota1
        {
            get
            {
                // Only a value equal to 0.1 after parsing returns false. 0.1 itself and 0.10 give
                // false, while 0, 0.11 and 10 give true.
                if (double.Parse(Nota1.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota2.
        /// </summary>
        public bool IVNota2
        {
            get
            {
                if (double.Parse(Nota2.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota3.
        /// </summary>
        public bool IVNota3
        {
            get
            {
                if (double.Parse(Nota3.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota4.
        /// </summary>
        public bool IVNota4
        {
            get
            {
                if (double.Parse(Nota4.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota5.
        /// </summary>
        public bool IVNota5
        {
            get
            {
                if (double.Parse(Nota5.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota6.
        /// </summary>
        public bool IVNota6
        {
            get
            {
                if (double.Parse(Nota6.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota7.
        /// </summary>
        public bool IVNota7
        {
            get
            {
                if (double.Parse(Nota7.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }


        /// <summary>
        /// Same rule as IVNota1, applied to Nota8.
        /// </summary>
        public bool IVNota8
        {
            get
            {
                if (double.Parse(Nota8.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Same rule as IVNota1, applied to Nota9.
        /// </summary>
        public bool IVNota9
        {
            get
            {
                if (double.Parse(Nota9.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Same rule as IVNota1, applied to Nota10.
        /// </summary>
        public bool IVNota10
        {
            get
            {
                if (double.Parse(Nota10.ToString()) == 0.1)
                {
                    return false;
                }
                else
                    return true;
            }
        }
    }
}
