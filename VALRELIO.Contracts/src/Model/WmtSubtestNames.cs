/*
 * Start and Finished sit before and after the seven members tagged with DisplayText labels. Values
 * run from Start at 0, through Finished at 8, to IRDR at 10.
 */
namespace VALRELIO.Contracts.Model
{
    public enum WmtSubtestNames
    {
        Start,
        [DisplayText("Immediate Recognition")]IR,
        [DisplayText("Delayed Recognition")]DR,
        [DisplayText("Consistency")]CNS,
        [DisplayText("Multiple Choice")]MC,
        [DisplayText("Paired Associates")]PA,
        [DisplayText("Free Recall")]FR,
        [DisplayText("Long Delayed Free Recall")]LDFR,
        Finished,
        // Image folders only (CheckWmtImages); not subtests.
        ListPresentation,
        IRDR
    }
}
