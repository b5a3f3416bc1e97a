/*
 * Holds a single optional ranking number.
 */
namespace QuasaTia.Models
{
    public class RankingEst
    {
        public int? Ranking { get; set; }
    }
}
