/*
 * Sets a fixed date selection and a fixed collection of OralSubtestScore entries in the
 * constructor; no service is called and nothing is recomputed later.
 */
#region

using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;

#endregion

namespace VALRELIO.Design
{
    /// <summary>
    /// Derives from ViewModelBase, but its auto-properties raise no change notification, so values
    /// set after construction do not refresh bindings.
    /// </summary>
    public class DesignOralWmtViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Entries keep the order they are listed in the constructor, IR first and LDFR last, and
        /// bindings see the same order.
        /// </summary>
        public ObservableCollection<OralSubtestScore> OralSubtestScores { get; set; }
        /// <summary>
        /// Declared nullable, yet the constructor assigns year and day, so neither starts null
        /// here.
        /// </summary>
        public int? SelectedYear { get; set; }
        public Month SelectedMonth { get; set; }
        public int? SelectedDay { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Every subtest gets a new WmtSubtest object built from its WmtSubtestNames value, so no
        /// two scores share a subtest instance.
        /// </summary>
        public DesignOralWmtViewModel()
        {
            // Setter order does not matter: the auto-properties hold no logic linking year, month
            // and day, so nothing validates them against each other.
            SelectedYear = 1990;
            SelectedMonth = Month.May;
            SelectedDay = 30;
            // Seven subtests, one for each name. The second argument is 2.5 for most and 5 for
            // MC and PA. Score is set afterwards through the initializer,
            // not by the constructor. MC keeps Score null as an unscored case, while
            // the others range from 82.5 to 100. Int literals such as 5 and 90 widen to decimal
            // implicitly.
            OralSubtestScores = new ObservableCollection<OralSubtestScore>
                                    {
                                        new OralSubtestScore(
                                            new WmtSubtest(WmtSubtestNames.IR),
                                            2.5M)
                                            {Score = 87.5M},
                                        new OralSubtestScore(
                                            new WmtSubtest(WmtSubtestNames.DR),
                                            2.5M)
                                            {Score = 82.5M},
                                        new OralSubtestScore(
                                            new WmtSubtest(
                                                WmtSubtestNames.CNS),
                                            2.5M)
                                            {Score = 100.0M},
                                        new OralSubtestScore(
                                            new WmtSubtest(
                                                WmtSubtestNames.MC),
                                            5)
                                            {Score = null},
                                        new OralSubtestScore(
                                            new WmtSubtest(
                                                WmtSubtestNames.PA),
                                            5)
                                            {Score = 90},
                                        new OralSubtestScore(
                                            new WmtSubtest(
                                                WmtSubtestNames.FR),
                                            2.5M)
                                            {Score = 90},
                                        new OralSubtestScore(
                                            new WmtSubtest(WmtSubtestNames.LDFR),
                                            2.5M)
                                            {Score = 90},
                                    };
        }

        #endregion
    }
}
