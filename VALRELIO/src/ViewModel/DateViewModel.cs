/*
 * Abstract base for the screens that enter a patient's date. It holds the patient plus a year,
 * month and day as bindable properties, each raising change notification through Set, and gives
 * subclasses a shared logger. A null year or day means nothing has been picked yet.
 */
using System.Reflection;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Shared base for the screens that enter a patient's date: the patient and the year, month
    /// and day picked in the view.
    /// </summary>
    public abstract class DateViewModel : ViewModelBase
    {
        /// <summary>
        /// GetCurrentMethod runs in DateViewModel's static initializer, so the logger is named
        /// after DateViewModel, and every subclass's log entries appear under that name.
        /// </summary>
        protected static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Patient property
        public const string PatientPropertyName = "Patient";

        /// <summary>
        /// Protected so that subclasses can assign it directly; doing so bypasses Set and raises no
        /// PropertyChanged for Patient.
        /// </summary>
        protected Patient _patient;

        public Patient Patient
        {
            get
            {
                return _patient;
            }

            set
            {
                Set(() => Patient, ref _patient, value);
            }
        }
        #endregion

        #region SelectedYear property
        public const string SelectedYearPropertyName = "SelectedYear";

        /// <summary>
        /// Nullable so that "no year chosen" can be told apart from any real year.
        /// </summary>
        private int? _selectedYear;

        public int? SelectedYear
        {
            get
            {
                return _selectedYear;
            }

            set
            {
                Set(() => SelectedYear, ref _selectedYear, value);
            }
        }
        #endregion

        #region SelectedMonth property
        public const string SelectedMonthPropertyName = "SelectedMonth";

        private Month _selectedMonth;

        public Month SelectedMonth
        {
            get
            {
                return _selectedMonth;
            }

            set
            {
                Set(() => SelectedMonth, ref _selectedMonth, value);
            }
        }
        #endregion

        #region SelectedDay property
        public const string SelectedDayPropertyName = "SelectedDay";

        /// <summary>
        /// Null until a day is picked; the setter does not check the day against the chosen month
        /// or year.
        /// </summary>
        private int? _selectedDay;

        public int? SelectedDay
        {
            get
            {
                return _selectedDay;
            }

            set
            {
                Set(() => SelectedDay, ref _selectedDay, value);
            }
        }
        #endregion
    }
}
