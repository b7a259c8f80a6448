/*
 * Exposes one CompGroup whose Name text and N of 25 are set once in the constructor; nothing else
 * in the group is assigned.
 */
#region

using VALRELIO.Contracts.Model;

#endregion

namespace VALRELIO.Design
{
    public class DesignChartBuilderViewModel
    {
        public CompGroup BaseGroup { get; set; }

        public DesignChartBuilderViewModel()
        {
            BaseGroup = new CompGroup
                {
                    Name =
                        "Psychogenic nonepileptic seizure pass or fail WMT (Drane, Williamson et al.)",
                    N = 25
                };
        }
    }
}
