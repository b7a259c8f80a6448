/*
 * Backs a patient details form by holding the entered name, gender, education, date parts,
 * diagnosis, sub-diagnosis and Specify text as bindable properties. It also keeps the
 * sub-diagnosis picker and the Specify box enabled or disabled to match the chosen diagnosis and
 * sub-diagnosis. On OK it first makes sure a patient object exists, then calls Validate. Validate
 * rebuilds the public Errors list and copies the inputs onto that patient only when no check
 * failed. The OK handler then either calls AddOrUpdatePatient and closes the view, or shows every
 * message at once. Loading, cancelling and the save itself are left abstract.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Services;
using VALRELIO.Resources;
using System.Windows;

#endregion

namespace VALRELIO.ViewModel
{
   /// <summary>
   /// Derived classes supply the load action, the cancel action and the save step; the shared
   /// validation and OK flow are defined here.
   /// </summary>
   public abstract class PatientDetailsViewModel : DateViewModel
   {
      #region Protected Fields
      /// <summary>
      /// Protected so derived classes can reach it; this class only stores it.
      /// </summary>
      protected readonly IWmtService _wmtService;
      /// <summary>
      /// Used here to show the combined validation messages when OK fails.
      /// </summary>
      protected IValrelioDialogService _dialogService;
      #endregion

      #region Public Constants
      /// <summary>
      /// Messages that Validate appends to Errors, one per failed check, in the order the checks
      /// run.
      /// </summary>
      public const string InvalidFirstNameString = "Please enter a first name";
      public const string InvalidLastNameString = "Please enter a last name";
      public const string InvalidGenderString = "Please choose a gender";
      public const string InvalidDateOfBirthString = "Please choose a date of birth";
      public const string InvalidEducationString = "Please choose an education";
      public const string InvalidDiagnosisString = "Please enter a diagnosis";
      public const string InvalidSubDiagnosisString = "Please choose a sub-diagnosis";
      public const string InvalidSpecifyString = "Please fill in the \"Specify\" box";

      /// <summary>
      /// Property name strings, each followed by the backing field it goes with.
      /// </summary>
      public const string SelectedFirstNamePropertyName = "SelectedFirstName";
      private string _selectedFirstName = null;

      public const string SelectedLastNamePropertyName = "SelectedLastName";
      private string _selectedLastName = null;

      public const string SelectedGenderPropertyName = "SelectedGender";
      private Gender _selectedGender;

      public const string SelectedEducationPropertyName = "SelectedEducation";
      private Education _selectedEducation;

      public const string DiagnosesPropertyName = "Diagnoses";
      private ObservableCollection<Diagnosis> _diagnoses = new ObservableCollection<Diagnosis>();

      public const string SelectedDiagnosisPropertyName = "SelectedDiagnosis";
      private Diagnosis _selectedDiagnosis = null;

      public const string SubDiagnosesPropertyName = "SubDiagnoses";
      private ObservableCollection<SubDiagnosis> _subDiagnoses = new ObservableCollection<SubDiagnosis>();

      public const string SelectedSubDiagnosisPropertyName = "SelectedSubDiagnosis";
      private SubDiagnosis _selectedSubDiagnosis = null;

      public const string IsSubDiagnosisEnabledPropertyName = "IsSubDiagnosisEnabled";
      private bool _isSubDiagnosisEnabled = false;

      public const string SpecifyTextPropertyName = "SpecifyText";
      private string _specifyText = null;

      public const string DayTextPropertyName = "DayText";
      private string _dayText = null;

      public const string YearTextPropertyName = "YearText";
      private string _yearText = null;

      public const string IsSpecifyEnabledPropertyName = "IsSpecifyEnabled";
      private bool _isSpecifyEnabled = false;
      #endregion

      #region Constructor
      public PatientDetailsViewModel(IWmtService wmtService, IValrelioDialogService dialogService)
      {
         _wmtService = wmtService;
         _dialogService = dialogService;
      }
      #endregion

      #region Field wrappers
      public string SelectedFirstName
      {
         get
         {
            return _selectedFirstName;
         }

         set
         {
            Set(() => SelectedFirstName, ref _selectedFirstName, value);
         }
      }

      public string SelectedLastName
      {
         get
         {
            return _selectedLastName;
         }

         set
         {
            Set(() => SelectedLastName, ref _selectedLastName, value);
         }
      }

      public Gender SelectedGender
      {
         get
         {
            return _selectedGender;
         }

         set
         {
            Set(() => SelectedGender, ref _selectedGender, value);
         }
      }

      public Education SelectedEducation
      {
         get
         {
            return _selectedEducation;
         }

         set
         {
            Set(() => SelectedEducation, ref _selectedEducation, value);
         }
      }

      public ObservableCollection<Diagnosis> Diagnoses
      {
         get
         {
            return _diagnoses;
         }
         set
         {
            Set(() => Diagnoses, ref _diagnoses, value);
         }
      }

      public Diagnosis SelectedDiagnosis
      {
         get
         {
            return _selectedDiagnosis;
         }

         set
         {
            // The logic below runs on every assignment, including one that repeats the current
            // diagnosis.
            Set(() => SelectedDiagnosis, ref _selectedDiagnosis, value);

            if (_selectedDiagnosis != null)
            {
               // The sub-diagnosis choices offered are the ones held by the chosen diagnosis.
               SubDiagnoses = _selectedDiagnosis.SubDiagnoses;

               // A Specify-type diagnosis takes free text instead of a sub-diagnosis, so the
               // picker is disabled and the box enabled. Otherwise it is the reverse, and turning
               // Specify off clears its text through the IsSpecifyEnabled setter.
               if (_selectedDiagnosis.IsSpecify)
               {
                  IsSubDiagnosisEnabled = false;
                  IsSpecifyEnabled = true;
               }
               else
               {
                  IsSubDiagnosisEnabled = true;
                  IsSpecifyEnabled = false;
               }
            }
            else
            {
               // With no diagnosis neither dependent input is usable, and this also empties the
               // Specify text.
               IsSubDiagnosisEnabled = false;
               IsSpecifyEnabled = false;
            }
         }
      }

      public ObservableCollection<SubDiagnosis> SubDiagnoses
      {
         get
         {
            return _subDiagnoses;
         }

         set
         {
            Set(() => SubDiagnoses, ref _subDiagnoses, value);
         }
      }

      public SubDiagnosis SelectedSubDiagnosis
      {
         get
         {
            return _selectedSubDiagnosis;
         }

         set
         {
            Set(() => SelectedSubDiagnosis, ref _selectedSubDiagnosis, value);

            if (_selectedSubDiagnosis != null)
            {
               // A sub-diagnosis marked IsSpecify also needs the Specify text. Any other choice
               // disables and clears that box; with none, the diagnosis decides.
               IsSpecifyEnabled = _selectedSubDiagnosis.IsSpecify;
            }
            else
            {
               IsSpecifyEnabled = _selectedDiagnosis != null && _selectedDiagnosis.IsSpecify;
            }
         }
      }

      public bool IsSubDiagnosisEnabled
      {
         get
         {
            return _isSubDiagnosisEnabled;
         }

         set
         {
            Set(() => IsSubDiagnosisEnabled, ref _isSubDiagnosisEnabled, value);
         }
      }

      public string SelectedSpecify
      {
         get
         {
            return _specifyText;
         }

         set
         {
            Set(() => SelectedSpecify, ref _specifyText, value);
         }
      }

      public string DayText
      {
         get
         {
            return _dayText;
         }

         set
         {
            Set(() => DayText, ref _dayText, value);
         }
      }

      public string YearText
      {
         get
         {
            return _yearText;
         }

         set
         {
            Set(() => YearText, ref _yearText, value);
         }
      }

      public bool IsSpecifyEnabled
      {
         get
         {
            return _isSpecifyEnabled;
         }

         set
         {
            Set(() => IsSpecifyEnabled, ref _isSpecifyEnabled, value);
            if (!_isSpecifyEnabled)
            {
               // Disabling always empties the text, even when it was already disabled, so text
               // typed for an earlier diagnosis or sub-diagnosis does not stay behind once the box
               // is off.
               SelectedSpecify = string.Empty;
            }
         }
      }
      #endregion

      #region Commands
      private RelayCommand _loadedCommand = null;
      public RelayCommand LoadedCommand
      {
         get
         {
            // Created on first access and reused afterwards, so bindings get the same command
            // instance each time.
            return _loadedCommand ?? (_loadedCommand = new RelayCommand(ExecuteLoadedCommand));
         }
      }
      protected abstract void ExecuteLoadedCommand();

      private RelayCommand<ICloseable> _okCommand = null;
      public RelayCommand<ICloseable> OKCommand
      {
         get
         {
            return _okCommand ?? (_okCommand = new RelayCommand<ICloseable>(ExecuteOKCommand, CanExecuteOKCommand));
         }
      }

      private void ExecuteOKCommand(ICloseable view)
      {
         // Validate writes to _patient on its failure path too, where it clears DateOfBirth, so
         // the object must exist before validation runs.
         if (_patient == null)
         {
            _patient = new Patient();
         }

         List<string> errors = Validate();

         if (errors.Count == 0)
         {
            // Saving happens only after Validate has copied the inputs onto _patient.
            AddOrUpdatePatient();
            
            if (view != null)
            {
               view.Close();
            }
         }
         else
         {
            // All messages go into one box, one per line, and the view stays open so the user can
            // correct them.
            _dialogService.ShowMessageBox(string.Join("\r\n", errors.ToArray()), ValrelioResources.ErrorValidatingTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
         }
      }

      /// <summary>
      /// Manage the insertion/update of a Patient in the database.
      /// </summary>
      protected abstract void AddOrUpdatePatient();

      /// <summary>
      /// Always true, so the OK button is never disabled and invalid input is reported only after
      /// it is pressed.
      /// </summary>
      private bool CanExecuteOKCommand(ICloseable view)
      {
         return true;
      }

      private RelayCommand<ICloseable> _cancelCommand = null;
      public RelayCommand<ICloseable> CancelCommand
      {
         get
         {
            return _cancelCommand ?? (_cancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand));
         }
      }

      protected abstract void ExecuteCancelCommand(ICloseable view);
      #endregion

      #region Helper Methods
      /// <summary>
      /// A list to hold the error messages resulted from validating the information entered by the user.
      /// </summary>
      public List<string> Errors = new List<string>();

      /// <summary>
      /// Validate all the information the user has entered for the Test Taker.
      /// </summary>
      /// <returns>
      /// A list of validation error messages for any Test Taker information that was incorrect.
      /// </returns>
      protected List<string> Validate()
      {
         // A new list replaces Errors on every call, so messages from an earlier attempt are
         // dropped; code still holding the previous list will not see the new results.
         Errors = new List<string>();

         if (string.IsNullOrEmpty(SelectedFirstName))
         {
            Errors.Add(InvalidFirstNameString);
         }

         if (string.IsNullOrEmpty(SelectedLastName))
         {
            Errors.Add(InvalidLastNameString);
         }

         // Gender and education count as missing only when equal to NoSelection.
         if (SelectedGender == Gender.NoSelection)
         {
            Errors.Add(InvalidGenderString);
         }

         if (SelectedEducation == Education.NoSelection)
         {
            Errors.Add(InvalidEducationString);
         }
         
         // Adds its own message to Errors, so it must run after Errors is reset and before the
         // error count is read below.
         ValidateDateOfBirth();

         if (SelectedDiagnosis == null)
         {
            Errors.Add(InvalidDiagnosisString);
         }
         else
         {
            // Example: a Specify-type diagnosis with empty text gives one message and needs no
            // sub-diagnosis. A regular diagnosis with no sub-diagnosis gives the sub-diagnosis
            // message, and one whose chosen sub-diagnosis is Specify-type also needs the text.
            if (SelectedDiagnosis.IsSpecify)
            {
               if (string.IsNullOrEmpty(SelectedSpecify))
               {
                  Errors.Add(InvalidSpecifyString);
               }
            }
            else
            {
               if (SelectedSubDiagnosis == null)
               {
                  Errors.Add(InvalidSubDiagnosisString);
               }
               else if (SelectedSubDiagnosis.IsSpecify && string.IsNullOrEmpty(SelectedSpecify))
               {
                  Errors.Add(InvalidSpecifyString);
               }
            }
         }

         // Inputs are copied only when every check passed.
         if (Errors.Count == 0)
         {
            if (_patient == null)
            {
               _patient = new Patient();
            }

            _patient.FirstName = SelectedFirstName;
            _patient.LastName = SelectedLastName;
            _patient.Gender = SelectedGender;
            if (SelectedMonth != Month.NoSelection && SelectedDay != null && SelectedYear != null)
            {
               _patient.DateOfBirth = new DateOfBirth(SelectedMonth, (int)SelectedDay, (int)SelectedYear);
            }
            _patient.Education = SelectedEducation;
            _patient.Diagnosis = SelectedDiagnosis;
            _patient.SubDiagnosis = SelectedSubDiagnosis;
            _patient.Specify = SelectedSpecify;
         }
         else
         {
            // On failure only DateOfBirth is reset; the other fields of _patient keep whatever
            // they held before this call.
            _patient.DateOfBirth = null;
         }

         return Errors;
      }

      protected void ValidateDateOfBirth()
      {
         // All three parts must be chosen, and a missing one adds the same message as an
         // impossible date. The checks below run left to right and stop at the first failure. That
         // puts the year range test ahead of DaysInMonth and the day range test ahead of the
         // DateTime constructor, both of which throw on out-of-range arguments.
         if (SelectedMonth != Month.NoSelection &&
             SelectedDay != null &&
             SelectedYear != null)
         {
            // A birth date of today or later is rejected; only dates strictly before today pass.
            // The Month value is passed as the month number, so it must cast to 1 through 12. Parts
            // that form no real date, for example day 31 in a 30-day month, are rejected too.
            if (SelectedYear < 1 || SelectedYear > 9999 || SelectedDay < 1
                || SelectedDay > DateTime.DaysInMonth((int)SelectedYear, (int)SelectedMonth)
                || new DateTime((int)SelectedYear, (int)SelectedMonth, (int)SelectedDay) >= DateTime.Today)
            {
               // Example: February 29 with year 2023 gets 28 from DaysInMonth, so day 29 fails
               // here; a complete date equal to today fails the last test.
               Errors.Add(InvalidDateOfBirthString);
            }
         }
         else
         {
            Errors.Add(InvalidDateOfBirthString);
         }
      }
      #endregion
   }
}
