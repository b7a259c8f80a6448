using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;
using VALRELIO.Contracts.Services;
using VALRELIO.Helpers;
using VALRELIO.Properties;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace VALRELIO.Model
{
    /// <summary>
    /// Wraps one ValrelioContext for the service's lifetime and tracks the current and previously
    /// selected patient. Entities it returns stay tracked by that same context.
    /// </summary>
    public class WmtService : IWmtService
    {
        #region Public Fields

        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public bool FastMode { get; set; }

        #endregion Public Fields

        #region Private Fields

        private readonly ValrelioContext context;
        private Patient _selectedPatient;
        private Patient _previouslySelectedPatient;
        private bool _isCreateNewPatient = true;

        #endregion Private Fields

        #region Public Constructors

        public WmtService()
        {
            // Every method shares this context, so changes staged by one method are written by the
            // next SaveChanges from any method.
            context = new ValrelioContext();
            FastMode = false;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Saves at once, and any other pending changes in the context are written along with the
        /// response.
        /// </summary>
        void IWmtService.AddResponse(WmtResponse resp)
        {
            context.WmtResponses.Add(resp);
            context.SaveChanges();
        }

        /// <summary>
        /// Returns the added entity, which after SaveChanges carries any key the database
        /// generated.
        /// </summary>
        WmtResult IWmtService.AddResult(WmtResult result)
        {
            WmtResult rslt = context.WmtResults.Add(result);
            context.SaveChanges();
            return rslt;
        }

        WmtResult IWmtService.LoadSubtestScores(WmtResult result)
        {
            return context.CompleteWmtResult(result);
        }

        /// <summary>
        /// Builds a new collection on every call; enumerating the set queries all patients.
        /// </summary>
        ObservableCollection<Patient> IWmtService.GetAllPatients()
        {
            ObservableCollection<Patient> collectPatient = new ObservableCollection<Patient>();
            try
            {
                IQueryable<Patient> patEnum = context.Patients
                    .Include(p => p.WmtResults.Select(wr => wr.Responses))
                    .Include(p => p.WmtResults.Select(wr => wr.Language));
                foreach (Patient pat in patEnum)
                {
                    collectPatient.Add(pat);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return collectPatient;
        }

        /// <summary>
        /// Null until a patient has been set.
        /// </summary>
        Patient IWmtService.GetCurrentPatient()
        {
            return _selectedPatient;
        }

        /// <summary>
        /// Unlike RevertToPreviouslySelectedPatient, a null previous patient leaves the current one
        /// untouched and returns null.
        /// </summary>
        Patient IWmtService.GetPreviouslySelectedPatient()
        {
            if (_previouslySelectedPatient != null)
            {
                _selectedPatient = _previouslySelectedPatient;
                _previouslySelectedPatient = null;
                return _selectedPatient;
            }
            return null;
        }

        /// <summary>
        /// Always replaces the current patient, with null when there is no previous one, and clears
        /// the previous slot.
        /// </summary>
        Patient IWmtService.RevertToPreviouslySelectedPatient()
        {
            _selectedPatient = _previouslySelectedPatient;
            _previouslySelectedPatient = null;
            return _selectedPatient;
        }

        /// <summary>
        /// The patient becomes current once it is saved. After a DbUpdateException the selection
        /// stays as it was and the patient is no longer staged in the context.
        /// </summary>
        Patient IWmtService.AddPatient(Patient patient)
        {
            var ptnt = context.Patients.Add(patient);
            try
            {
                context.SaveChanges();
            }
            catch (DbUpdateException e)
            {
                Log.Error("AddPatient dbupdate exception", e);
                context.Entry(ptnt).State = EntityState.Detached;
                ptnt = null;
                throw;
            }
            SetCurrentPatient(ptnt);
            return ptnt;
        }

        ObservableCollection<WmtQ> IWmtService.GetQsSortedByQNum()
        {
            return context.WmtQs.OrderBy(q => q.QNum).ToObservableCollection();
        }

        List<WmtQ> IWmtService.GetQsSortedList()
        {
            return context.WmtQs.OrderBy(q => q.QNum).ToList();
        }

        /// <summary>
        /// Null keeps the current patient but still copies it into the previous slot, so afterwards
        /// previous and current are the same patient.
        /// </summary>
        public void SetCurrentPatient(Patient patient)
        {
            if (_selectedPatient != null)
            {
                _previouslySelectedPatient = _selectedPatient;
            }

            if (patient != null)
            {
                _selectedPatient = patient;
            }
        }

        ObservableCollection<WmtQItem> IWmtService.GetQItemsSortedByMC(WmtQ question)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Responses are matched by question number, not question Id; First throws when the result
        /// has no response for that number.
        /// </summary>
        WmtResponse IWmtService.GetResponseByQ(WmtResult result, WmtQ q)
        {
            return context.WmtResponses.Where(r => r.WmtResult.Id == result.Id).Where(r => r.WmtQ.QNum == q.QNum).First();
        }

        ObservableCollection<Diagnosis> IWmtService.GetAllDiagnosesSortedById()
        {
            return
                context.Diagnoses
                    .OrderBy(d => d.Id)
                    .Include(d => d.SubDiagnoses).ToObservableCollection();
        }

        /// <summary>
        /// Marking the entity Modified attaches it if it is untracked and writes all of its scalar
        /// properties.
        /// </summary>
        T IWmtService.UpdateEntity<T>(T entity)
        {
            try
            {
                context.Entry(entity).State = EntityState.Modified;
                context.SaveChanges();
            }
            catch (Exception e)
            {
                Log.Error("Error in UpdateEntity", e);
                throw;
            }

            return entity;
        }

        /// <summary>
        /// Returns null when no patient has that Id.
        /// </summary>
        public Patient GetPatientFromDB(Patient patient)
        {
            try
            {
                return context.Patients.Where(p => p.Id == patient.Id).FirstOrDefault();
            }
            catch (Exception e)
            {
                Log.Error("Error getting pat from db", e);
                throw;
            }
        }

        /// <summary>
        /// When no row matches, nothing is removed and null is returned, but SaveChanges still runs
        /// and flushes other pending changes. Afterwards no patient is current.
        /// </summary>
        public Patient DeletePatient(Patient pat)
        {
            Patient ptnt = null;
            try
            {
                var patToRemove = context.Patients.Where(p => p.Id == pat.Id).FirstOrDefault();
                if (patToRemove != null)
                {
                    ptnt = context.Patients.Remove(patToRemove);
                }

                context.SaveChanges();
                _selectedPatient = null;
                return ptnt;
            }
            catch (Exception e)
            {
                Log.Error("Error deleting pat", e);
                throw;
            }
        }

        /// <summary>
        /// The backup name is the database name plus a timestamp, e.g. Valrelio.sdf becomes
        /// Valrelio-&lt;timestamp&gt;.sdf in the backup folder. An existing file of that name is renamed
        /// first so the copy does not replace it.
        /// </summary>
        public bool BackupDB()
        {
            string dbPath = PathFromConnectionString();
            string backupPathWR = System.IO.Path.Combine(Settings.Default.ValrelioBackupFolder,
                                    System.IO.Path.GetFileNameWithoutExtension(dbPath) + "-" + DateTimeHelper.CurrentTimeForFileName + System.IO.Path.GetExtension(dbPath));
            if (System.IO.File.Exists(backupPathWR))
            {
                Utilities.RenameFileToAppended(backupPathWR);
            }

            // Returns true whenever it gets this far; file errors surface as exceptions.
            System.IO.Directory.CreateDirectory(Settings.Default.ValrelioBackupFolder);
            System.IO.File.Copy(dbPath, backupPathWR, true);
            return true;
        }

        /// <summary>
        /// For SQL Server Compact, DataSource is the path of the database file.
        /// </summary>
        private string PathFromConnectionString()
        {
            var regularBuilder = new System.Data.SqlServerCe.SqlCeConnectionStringBuilder(GetFullConnectionString());
            return regularBuilder.DataSource;
        }

        /// <summary>
        /// Only used like this to provide the correct full connecting string to SqlServerCe
        /// Otherwise it will complain
        /// </summary>
        /// <returns></returns>
        public string GetFullConnectionString()
        {
            //Easiest way to get the full connection string including the DataDirectory
            using (var replication = new System.Data.SqlServerCe.SqlCeReplication())
            {
                replication.SubscriberConnectionString = context.Database.Connection.ConnectionString;
                return replication.SubscriberConnectionString;
            }
        }

        /// <summary>
        /// Failures rethrow, so the -1 start value is never returned.
        /// </summary>
        public int SaveChanges()
        {
            int result = -1;
            try
            {
                result = context.SaveChanges();
            }
            catch (Exception e)
            {
                Log.Error("Error saving changes in WmtService", e);
                throw;
            }

            return result;
        }

        //Check that there is one and only one default language and 18 languages
        public Language GetDefaultLanguage()
        {
            //VerifyLanguages will return true and test for the default language
            //only if there is 18 languages with only one default language
            if (VerifyNoErrorsWithLanguages())
            {
                try
                {
                    foreach (Language language in context.Languages)
                    {
                        if (language.IsDefault) return language;
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error getting default language", e);
                    throw;
                }
            }
            // Reached only when the language check fails, since a passing check guarantees exactly
            // one IsDefault row.
            return null;
        }

        /// <summary>
        /// Returns an empty collection, not null, when the language check fails.
        /// </summary>
        public ObservableCollection<Language> GetAllLanguages()
        {
            ObservableCollection<Language> obsLang = new ObservableCollection<Language>();
            //VerifyLanguages will only return true if there 18 languages and one default
            if (VerifyNoErrorsWithLanguages())
            {
                try
                {
                    foreach (Language lang in context.Languages)
                    {
                        obsLang.Add(lang);
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error getting all languages", e);
                    throw;
                }
            }
            return obsLang;
        }

        /// <summary>
        /// Both flag changes run in one transaction. It is committed only if afterwards there are
        /// still 18 languages with exactly one default, and rolled back otherwise. Save errors are
        /// logged, not rethrown, so the requested language is returned either way. When the
        /// language check fails beforehand, nothing is changed and null is returned.
        /// </summary>
        public Language SetDefaultLanguage(Language defaultLanguage)
        {
            Language currDefault = GetDefaultLanguage();  //returns null if there are errors
            if (currDefault == null) return null;

            //Begin the transaction; disposing it rolls back whatever is not committed
            using (context.Database.BeginTransaction())
            {
                //Set both that IsDefault is false for the previous default language and
                //that the new default language IsDefault to true
                context.Languages.Where(l => l.Id == currDefault.Id).Single().IsDefault = false;
                currDefault.IsDefault = false;
                try
                {
                    context.SaveChanges();
                }
                catch (Exception e)
                {
                    Log.Error("Error Removing IsDefault from previous default language", e);
                }
                // Single throws if no language has the requested Id.
                context.Languages.Where(l => l.Id == defaultLanguage.Id).Single().IsDefault = true;

                try
                {
                    context.SaveChanges();
                }
                catch (Exception e)
                {
                    Log.Error("Error Setting IsDefault to new default language", e);
                }

                if (VerifyNoErrorsWithLanguages())
                {

                    context.Database.CurrentTransaction.Commit();
                }
                else
                {

                    context.Database.CurrentTransaction.Rollback();
                }
                return defaultLanguage;
            }
        }

        /// <summary>
        /// SetDefaultLanguage calls this again after its changes to decide between commit and
        /// rollback.
        /// </summary>
        private bool VerifyNoErrorsWithLanguages()
        {
            if (context.Languages.ToList().Count != 18)
                return false;  // 18 languages in database.

            List<Language> defaultLanguages = context.Languages.Where(l => l.IsDefault == true).ToList();    //Only one default language should be in database.
            if (defaultLanguages.Count != 1)  //If not one, db is corrupted
                return false;

            return true;
        }

        /// <summary>
        /// A null language gives null rather than an empty collection.
        /// </summary>
        public ObservableCollection<DummyName> GetDummyNames(Language language)
        {
            try
            {
                if (language != null)
                {
                    return context.DummyNames.Where(d => d.Language.Id == language.Id).ToObservableCollection();
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error("Error getting dummy names", e);
                throw;
            }
        }

        /// <summary>
        /// Returns null both when no row has the Id and when the lookup throws; the exception is
        /// only logged.
        /// </summary>
        public DummyName FindDummyName(DummyName dummyName)
        {
            DummyName foundDummyName = null;
            try
            {
                foundDummyName = context.DummyNames.Find(dummyName.Id);
            }
            catch (Exception e)
            {
                Log.Error("Exception thrown if dummyName not found.  This is likely because the dummyName only exists in the ViewModel and has not been added to the context / database", e);
            }
            return foundDummyName;
        }

        ///<summary>
        /// Any new dummy name must be first added to the context AND writing an image to the filepath
        /// to represent that dummyName  To write an image some Library.Util functions already exist.
        /// To add the image file be sure to use StringConstants
        /// </summary> 
        public DummyName AddDummyName(DummyName dummyName)
        {
            CreateImage(dummyName);
            context.DummyNames.Add(dummyName);
            return context.Entry(dummyName).Entity;
        }

        /// <summary>
        /// Also marks the name as user created, even if the image write then fails.
        /// </summary>
        private static void CreateImage(DummyName dummyName)
        {
            string basePath = System.IO.Path.Combine(StringConstants.BaseWmtAppDataImagesPath, "DummyNames", "DummyNamesTransparentBase.png");
            dummyName.IsUserCreated = true;

            double pt = 192;
            //4/3 = Size in pixels
            double size = (1.3333333730697632) * pt;
            FormattedText ftext = new FormattedText(
                dummyName.Name,
                System.Globalization.CultureInfo.InvariantCulture,
                FlowDirection.LeftToRight,
                new Typeface(new FontFamily("Arial Bold"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal),
                size,
                Brushes.Black);
            try
            {
                // Writes to <images>/<language name>/DummyNames/<name>.png, centered over the
                // shared transparent base. dummyName.Language must be set.
                VALRELIO.Helpers.CreateImage.WriteTextToImage(basePath, System.IO.Path.Combine(StringConstants.BaseWmtAppDataImagesPath, dummyName.Language.Name, "DummyNames", dummyName.Name + ".png"), ftext, HorizontalAlignment.Center, VerticalAlignment.Center);
            }
            catch (Exception e)
            {
                Log.Error("Error creating dummy name image", e);
                throw;
            }
        }

        public DummyName RemoveDummyName(DummyName dummyName)
        {
            // The removal is only staged; it reaches the database on the next SaveChanges.
            context.DummyNames.Remove(dummyName);
            RemoveImage();
            return context.Entry(dummyName).Entity;
        }

        private void RemoveImage()
        {
        }

        public List<WmtResult> GetWmtResultsByPatient(Patient patient)
        {
            return context.WmtResults.Where(rslt => rslt.Patient.Id == patient.Id).ToList();
        }

        #endregion Public Methods
    }
}
