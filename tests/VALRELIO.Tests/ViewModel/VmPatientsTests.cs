/*
 * Tests of the patient detail screens (NewPatientViewModel and ChangePatientViewModel, checked
 * through PatientDetailsViewModel) and of MainViewModel's patient sorting. Ok stands in for the OK
 * command by calling the non-public Validate and then AddOrUpdatePatient through reflection. Fill
 * sets every form field to a valid value, so each test changes only what it checks. The database
 * class adds, changes and deletes patients through a real WmtService and checks what is stored
 * through a second service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Model;
using VALRELIO.ViewModel;
using Moq;
using Xunit;

namespace VALRELIO.Tests.ViewModel
{
    public class VmPatientsTests
    {
        /// <summary>
        /// The two steps of the OK command, Validate and then AddOrUpdatePatient. The command itself
        /// also holds the error message box, whose WPF types Mono cannot load.
        /// </summary>
        internal static List<string> Ok(PatientDetailsViewModel vm)
        {
            // When the view model holds no Patient yet, a blank one is set first. After a refused
            // save the tests read this Patient to see that nothing was written into it.
            if (vm.Patient == null) vm.Patient = new Patient();
            // The methods are found by their names as strings, so renaming Validate or
            // AddOrUpdatePatient breaks these tests only when they run.
            var errors = (List<string>)NonPublic.Call(vm, "Validate");
            // AddOrUpdatePatient runs only when Validate returned no errors.
            if (errors.Count == 0) NonPublic.Call(vm, "AddOrUpdatePatient");
            return errors;
        }

        internal static void Fill(PatientDetailsViewModel vm, string first, string last, Diagnosis diagnosis)
        {
            vm.SelectedFirstName = first;
            vm.SelectedLastName = last;
            vm.SelectedGender = Gender.Female;
            vm.SelectedYear = 1980;
            vm.SelectedMonth = Month.May;
            vm.SelectedDay = 1;
            vm.SelectedEducation = Education.HighSchool;
            vm.SelectedDiagnosis = diagnosis;
            // Picks the first sub-diagnosis that asks for no free text. For a diagnosis without
            // sub-diagnoses this is null.
            vm.SelectedSubDiagnosis = diagnosis.SubDiagnoses.FirstOrDefault(s => !s.IsSpecify);
        }

        [Fact]
        public void DateOfBirth_TodayOrLaterOrIncomplete_IsRefused()
        {
            // A null service is enough here: every Ok in this test fails validation, so
            // AddOrUpdatePatient never runs.
            var vm = new NewPatientViewModel(null, null);
            // This diagnosis has no sub-diagnoses and asks for its own text, which SelectedSpecify
            // supplies. That leaves the birth date as the only invalid field.
            var diagnosis = new Diagnosis(4, "General medical problem") { IsSpecify = true };
            Fill(vm, "Ann", "Smith", diagnosis);
            vm.SelectedSpecify = "asthma";
            DateTime today = DateTime.Today;
            vm.SelectedYear = today.Year;
            vm.SelectedMonth = (Month)today.Month;
            vm.SelectedDay = today.Day;

            // A birth date of today is refused on its own, and the Patient's name stays unset.
            Assert.Equal(new[] { PatientDetailsViewModel.InvalidDateOfBirthString }, Ok(vm));
            Assert.Null(vm.Patient.FirstName);

            // A missing month and 31 April each give the same single message.
            vm.SelectedMonth = Month.NoSelection;
            Assert.Equal(new[] { PatientDetailsViewModel.InvalidDateOfBirthString }, Ok(vm));
            vm.SelectedMonth = Month.Apr;
            vm.SelectedDay = 31;
            Assert.Equal(new[] { PatientDetailsViewModel.InvalidDateOfBirthString }, Ok(vm));
        }

        [Fact]
        public void Diagnosis_EnablesSubDiagnosisOrSpecify()
        {
            var vm = new NewPatientViewModel(null, null);
            var injury = new Diagnosis(1, Diagnosis.TBI);
            var mild = new SubDiagnosis(1, Diagnosis.MildNormal);
            var other = new SubDiagnosis(2, "Other") { IsSpecify = true };
            injury.SubDiagnoses.Add(mild);
            injury.SubDiagnoses.Add(other);
            var medical = new Diagnosis(4, "General medical problem") { IsSpecify = true };

            // The screen shows the diagnosis's own sub-diagnosis collection, not a copy, and the
            // specify box stays closed while no sub-diagnosis asks for text.
            vm.SelectedDiagnosis = injury;
            Assert.Same(injury.SubDiagnoses, vm.SubDiagnoses);
            Assert.True(vm.IsSubDiagnosisEnabled);
            Assert.False(vm.IsSpecifyEnabled);

            // The specify box opens only for a sub-diagnosis that asks for text. Moving to one
            // that doesn't clears the typed text to an empty string, not to null.
            vm.SelectedSubDiagnosis = other;
            Assert.True(vm.IsSpecifyEnabled);
            vm.SelectedSpecify = "text";
            vm.SelectedSubDiagnosis = mild;
            Assert.False(vm.IsSpecifyEnabled);
            Assert.Empty(vm.SelectedSpecify);

            // The sub-diagnosis list drops its selection when the diagnosis changes.
            vm.SelectedDiagnosis = medical;
            // A diagnosis that asks for text itself and has no sub-diagnoses turns the
            // sub-diagnosis list off and the specify box on.
            vm.SelectedSubDiagnosis = null;
            Assert.False(vm.IsSubDiagnosisEnabled);
            Assert.True(vm.IsSpecifyEnabled);

            // With no diagnosis, both are off.
            vm.SelectedDiagnosis = null;
            Assert.False(vm.IsSubDiagnosisEnabled);
            Assert.False(vm.IsSpecifyEnabled);
        }

        [Fact]
        public void SortMode_OrdersThePatientList()
        {
            // Each given year becomes one result dated 1 January of that year, added in the order
            // given.
            Patient Make(string first, string last, params int[] testYears)
            {
                var patient = new Patient { FirstName = first, LastName = last };
                foreach (int year in testYears)
                {
                    patient.WmtResults.Add(new WmtResult(patient, null) { TestDate = new DateTime(year, 1, 1) });
                }
                return patient;
            }
            // Result years are: none has no results, wide has 2019 then 2001, mid has 2010 and
            // 2015, and once has 2005.
            Patient none = Make("Al", "Zed"), wide = Make("Bo", "Young", 2019, 2001), mid = Make("Cy", "Abel", 2010, 2015),
                once = Make("Di", "Moss", 2005);
            var vm = new MainViewModel(new Mock<IWmtService>().Object, null, null, null)
            {
                Patients = new ObservableCollection<Patient> { none, wide, mid, once }
            };

            vm.SortMode = PatientSortModes.LastName;
            // Last names Abel, Moss, Young, Zed.
            Assert.Equal(new[] { mid, once, wide, none }, vm.Patients);
            // Oldest first, compared by each patient's latest test; patients without tests go last.
            vm.SortMode = PatientSortModes.FirstTestDate;
            // Latest years 2005, 2015 and 2019 give once, mid, wide. For wide the 2019 result
            // counts even though it was added first.
            Assert.Equal(new[] { once, mid, wide, none }, vm.Patients);
            // Newest first, compared by each patient's first test.
            vm.SortMode = PatientSortModes.LatestTestDate;
            // Earliest years 2010, 2005 and 2001 give mid, once, wide. The earliest date is used,
            // not the result added first, which for wide is 2019.
            Assert.Equal(new[] { mid, once, wide, none }, vm.Patients);
        }
    }

    [Collection("Database")]
    [Trait("Needs", "Database")]
    public class VmPatientsDatabaseTests
    {
        /// <summary>
        /// The constructor takes the collection's DatabaseFixture so xUnit creates it first. The
        /// body is empty.
        /// </summary>
        public VmPatientsDatabaseTests(DatabaseFixture db)
        {
        }

        [Fact]
        public void AddTwoChangeOneDeleteOther_DatabaseListsTheChangedOne()
        {
            IWmtService service = new WmtService();
            var add = new NewPatientViewModel(service, null);
            // LoadedCommand runs again before each Fill, and the same view model then adds a
            // second new patient. The diagnoses come from the service.
            add.LoadedCommand.Execute(null);
            VmPatientsTests.Fill(add, "Ann", "Smith", add.Diagnoses.First(d => !d.IsSpecify));
            Assert.Empty(VmPatientsTests.Ok(add));
            add.LoadedCommand.Execute(null);
            VmPatientsTests.Fill(add, "Bob", "Jones", add.Diagnoses.First(d => !d.IsSpecify));
            Assert.Empty(VmPatientsTests.Ok(add));

            // The new patient is the current one, which the change screen loads.
            var change = new ChangePatientViewModel(service, null);
            // The fields are filled from Bob's stored patient, so the May set by Fill comes back.
            change.LoadedCommand.Execute(null);
            Assert.Equal("Bob", change.SelectedFirstName);
            Assert.Equal(Month.May, change.SelectedMonth);
            // Only the last name and birth year change, so the saved date should be 1 May 1975.
            change.SelectedLastName = "Brown";
            change.SelectedYear = 1975;
            Assert.Empty(VmPatientsTests.Ok(change));

            Patient ann = service.GetAllPatients().Single(p => p.FirstName == "Ann");
            service.SetCurrentPatient(ann);
            service.DeletePatient(ann);
            // Deleting the current patient leaves the service with no current patient.
            Assert.Null(service.GetCurrentPatient());

            // A fresh service reads the database. Patients from other tests may be there too, so
            // only Ann and Bob are counted, and exactly one of them must remain.
            Patient left = Assert.Single(((IWmtService)new WmtService()).GetAllPatients(), p => p.FirstName == "Ann" || p.FirstName == "Bob");
            Assert.Equal("Bob Brown", left.FirstName + " " + left.LastName);
            // The dates are compared by their text, as DateOfBirth objects.
            Assert.Equal(new DateOfBirth(Month.May, 1, 1975).ToString(), left.DateOfBirth.ToString());
        }
    }
}
