/*
 * Data holder for one menu option or student entry, with a photo location built from the student
 * code. ColorRound is a System.Drawing Color.
 */
using System.Drawing;

namespace QuasaTia.Models
{
    public class MenuOpciones
    {
            public string DisplayName { get; set; }
            public string Logo { get; set; }
            public string Codigo { get; set; }
            public string Cod_Opcion { get; set; }
            public string CodigoEstudiante { get; set; }
            public string Ranking { get; set; }
            public string FullName { get; set; }
            /// <summary>
            /// An empty or null CodigoEstudiante falls back to "icon.png". Otherwise the code plus
            /// ".jpg" is appended to the fixed base in the format string, so "A123" ends in
            /// "A123.jpg".
            /// </summary>
            public string FullImage
            {
                get
            {
                    if (string.IsNullOrEmpty(CodigoEstudiante))
                {
                    return "icon.png";
                    }
                    else
                    return string.Format("https://empleados.campus.example/DesktopModules/Upload/fotosestudiantes/{0}",
                                        CodigoEstudiante + ".jpg");
                }
            }
            public Color ColorRound { get; set; }
            public string PrimeraLetra { get; set; }
            public string SplitInfo { get; set; }
        }
}
