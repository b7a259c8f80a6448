/*
 * Builds a view model around one fixed patient carrying one WmtResult, and selects that patient;
 * SelectedTestResult stays null.
 */
#region

using System;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using VALRELIO.Contracts.Model;
using VALRELIO.Properties;

#endregion

namespace VALRELIO.Design
{
    public class DesignMainViewModel : ViewModelBase
    {
        #region Properties

        public ObservableCollection<Patient> Patients { get; set; }
        public Patient SelectedPatient { get; set; }
        public TestResult SelectedTestResult { get; set; }
        public string LicenseStatus { get; set; }
        public string PsychName { get; set; }
        public string CopyrightText
        {
            get
            {
                // Recomputed on every read: appends the four-digit year from the local clock
                // directly after the setting's text, with no separator added here.
                return
                    Settings.Default.CopyrightStartText + DateTime.Now.Year.ToString();
            }
        }
        #endregion

        #region Constructor

        public DesignMainViewModel()
        {
            var patient = new Patient
            {
                FirstName = "test",
                LastName = "test lastname",
                Gender = Gender.Male,
                DateOfBirth = new DateOfBirth(Month.May, 1, 1980),
                Education = Education.NoSelection,

            };

            // The result gets the patient and a WmtLanguage with id 999 and one WmtDummyName, and
            // is then also added to the patient's own WmtResults, so the two objects refer to each
            // other.
            var testresult = new WmtResult( patient,new WmtLanguage(999, "English", true, new ObservableCollection<DummyName> {new WmtDummyName("Example Dummy Name")} ));
            patient.WmtResults.Add(testresult);
            Patients = new ObservableCollection<Patient> { patient };
            SelectedPatient = patient;
            LicenseStatus = "Example Lic Status";
            PsychName = "License Exclusively To DR ABIGAIL-JOHNSON";
        }

        #endregion
    }
}
