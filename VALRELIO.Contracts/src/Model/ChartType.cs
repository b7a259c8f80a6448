/*
 * Available chart styles: bar, line, or z-score.
 */
namespace VALRELIO.Contracts.Model
{
    public enum ChartType
    {
        Bar,
        Line,
        ZScore
    }
}
