using VALRELIO.Contracts.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VALRELIO.Contracts.Services
{
    /// <summary>
    /// The current and previously selected patients are session state, so call SetCurrentPatient
    /// before relying on GetCurrentPatient or RevertToPreviouslySelectedPatient.
    /// </summary>
    public interface IWmtService
    {
        bool FastMode { get; set; }
        /// <summary>
        /// Reports its outcome as a bool, so callers must check the return value.
        /// </summary>
        bool BackupDB();

        // Results
        WmtResult AddResult(WmtResult result);
        /// <summary>
        /// Takes and returns a WmtResult. Keep the returned instance rather than the argument, as
        /// with AddResult and AddPatient.
        /// </summary>
        WmtResult LoadSubtestScores(WmtResult result);

        #region Q's

        /// <summary>
        /// Needs both the result and the Q, because a response belongs to one result and one
        /// question.
        /// </summary>
        WmtResponse GetResponseByQ(WmtResult result, WmtQ q);
        /// <summary>
        /// For binding the Q's in Results
        /// </summary>
        /// <returns>ObservableCollection<WmtQ></returns>
        ObservableCollection<WmtQ> GetQsSortedByQNum();

        List<WmtQ> GetQsSortedList();

        /// <summary>
        /// For binding QItems in the MC Q's
        /// </summary>
        /// <param name="q"></param>
        /// <returns></returns>
        ObservableCollection<WmtQItem> GetQItemsSortedByMC( WmtQ q );

        /// <summary>
        /// This is not for updating the Q and QItems; that is done with the UpdateEntity() method. 
        /// Used to Save a QItem to the database when it is chosen.
        /// </summary>
        /// <param name="resp"></param>
        void AddResponse(WmtResponse resp);

        #endregion

        #region Patient History

        /// <summary>
        /// For Binding the Patients
        /// </summary>
        /// <returns></returns>
        ObservableCollection<Patient> GetAllPatients();

        /// <summary>
        /// Sets the current patient in the session.
        /// </summary>
        /// <param name="patient"></param>
        void SetCurrentPatient(Patient patient);

        /// <summary>
        /// Retrieves the current patient.
        /// </summary>
        /// <returns>Patient</returns>
        Patient GetCurrentPatient();

        Patient AddPatient(Patient patient);

        /// <summary>
        /// Gets the Patient based on VALRELIOItems so that the word parsing right side window goes to the right patient with
        /// tests based on the patient page.
        /// </summary>
        /// <returns></returns>
        Patient GetPreviouslySelectedPatient();

        /// <summary>
        /// Sets the Current Patient to the Last Selected one in the session.
        /// </summary>
        /// <returns></returns>
        Patient RevertToPreviouslySelectedPatient();

        /// <summary>
        /// Updates all the tests the patient has had.
        /// </summary>
        /// <param name="patient"></param>
        Patient GetPatientFromDB(Patient patient);

        /// <summary>
        /// For Binding the CBDiagnosis (hence CB)
        /// </summary>
        /// <returns></returns>
        ObservableCollection<Diagnosis> GetAllDiagnosesSortedById();

        #endregion

        #region Dummy Names

        ObservableCollection<DummyName> GetDummyNames( Language language );

        List<WmtResult> GetWmtResultsByPatient( Patient patient );

        /// <summary>
        /// A generic update for any entity class. The AddResponse comment points here for Q and
        /// QItem changes.
        /// </summary>
        T UpdateEntity<T>( T entity ) where T : class;

        Patient DeletePatient( Patient pat );
        /// <summary>
        /// Returns an int, the number of entries written, as Entity Framework's SaveChanges does.
        /// </summary>
        int SaveChanges();
        /// <summary>
        /// FindDummyName, AddDummyName and RemoveDummyName each return a DummyName, so callers
        /// should use the returned instance.
        /// </summary>
        DummyName FindDummyName( DummyName dummyName );
        DummyName AddDummyName( DummyName dummyName );
        DummyName RemoveDummyName( DummyName dummyName );

        #endregion

        #region Languages

        /// <summary>
        /// Gets the language designated as default
        /// </summary>
        /// <returns></returns>
        Language GetDefaultLanguage();

        /// <summary>
        /// Gets all languages in the database
        /// </summary>
        /// <returns></returns>
        ObservableCollection<Language> GetAllLanguages();

        /// <summary>
        /// Designates a new language as the default (saves).
        /// </summary>
        /// <param name="defaultLanguage"></param>
        /// <returns></returns>
        Language SetDefaultLanguage(Language defaultLanguage);

        #endregion
       
    }
}
