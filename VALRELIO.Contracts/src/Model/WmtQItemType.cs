/*
 * Q item kinds. Prompt is fixed at 0 and the rest count up from it.
 */
namespace VALRELIO.Contracts.Model
{
    public enum WmtQItemType
    {
        Prompt = 0,
        Target,
        Foil,
        TFoil,
        DFoil,
        DTFoil,
        Bizarre,
        Extra1,
        Extra2
    }
}
