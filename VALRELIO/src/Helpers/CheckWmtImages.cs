/*
 * Checks that every image file a language needs is present on disk and not empty. The constructors
 * load the language and the questions, ordered by QNum, from the IWmtService that ServiceLocator
 * resolves. AllImagesPresent checks the Instructions folder first. It then checks five subtest
 * folders in turn: the folder must exist, hold enough PNG files, and contain a file
 * "<QNum>_<item>.png" for every item that GetItemNames lists for each question. It stops at the
 * first problem, logs it, and returns false.
 */
using VALRELIO.Contracts.Resources;
using VALRELIO.Contracts.Services;
using VALRELIO.Contracts.Model;

using VALRELIO.Properties;
using log4net;

using CommonServiceLocator;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace VALRELIO.Helpers
{
    public class CheckWmtImages
    {
        #region Public Fields

        public static string ErrorMessage = "Some image files are missing for the selected language.  Please try adding the image files again using Options --> Add Languages.";

        #endregion Public Fields

        #region Private Fields

        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Private Fields

        #region Public Properties

        public Language DefaultLanguage { get; private set; }

        public List<WmtQ> WmtQs { get; private set; }

        #region Internal Services
        public IWmtService WmtService { get { return ServiceLocator.Current.GetInstance<IWmtService>(); } }

        #endregion Internal Services

        #endregion Public Properties

        #region Public Methods

        public bool AllImagesPresent()
        {
            // If the service's language check fails, GetDefaultLanguage returns null and
            // DefaultLanguage stays null, so this line throws a NullReferenceException instead of
            // returning false.
            string baseLanguagePath = Path.Combine(StringConstants.BaseWmtAppDataImagesPath, DefaultLanguage.Name);
            if (!HasAllInstructionsImages(baseLanguagePath)) return false;

            // Each folder is paired with its subtest, and the subtest decides both the minimum
            // file count and which question items must have images.
            foreach (var folderSubtest in new FolderSubtest[]
                {
                    new FolderSubtest(Path.Combine(baseLanguagePath, "ListPresentation\\"), WmtSubtestNames.ListPresentation),
                    new FolderSubtest(Path.Combine(baseLanguagePath, "IRDR\\"), WmtSubtestNames.IRDR),
                    new FolderSubtest(Path.Combine(baseLanguagePath, "MC\\"), WmtSubtestNames.MC),
                    new FolderSubtest(Path.Combine(baseLanguagePath, "PA\\"), WmtSubtestNames.PA),
                    new FolderSubtest(Path.Combine(baseLanguagePath, "FR\\"), WmtSubtestNames.FR),
                })
            {
                var directory = new DirectoryInfo(folderSubtest.Folder);
                if (!directory.Exists)
                {
                    Log.Error("Images folder: " + folderSubtest.Folder + " does not exist");
                    return false;
                }

                // Only PNG files directly in the folder are counted; subfolders are not searched.
                var pngFiles = GetPngFiles(folderSubtest.Folder);
                // The count check runs before the name checks and counts every PNG file, so extra
                // unrelated files can satisfy the minimum even when named files are missing.
                if (!HasMinImageCount(folderSubtest, pngFiles)) return false;

                foreach (var q in WmtQs)
                {
                    foreach (var item in GetItemNames(folderSubtest, q))
                    {
                        // The match uses exact, case-sensitive string equality. For a question
                        // with QNum 3 and item "dog" the file must be named "3_dog.png";
                        // "3_Dog.PNG" would be reported as missing.
                        var fi = pngFiles.FirstOrDefault(f => f.Name == q.QNum + "_" + item + ".png");
                        if (fi == null)
                        {
                            Log.Error(q.QNum + "_" + item + ".png is missing from: " + folderSubtest.Folder);
                            return false;
                        }

                        // A zero-byte file is treated the same as a missing one.
                        if (fi.Length < 1)
                        {
                            Log.Error(fi.FullName + " is less than 1 byte");
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the folder exists, holds at least the configured number of PNG files, and
        /// contains each of the eleven fixed names below as a non-empty file.
        /// </summary>
        private bool HasAllInstructionsImages(string baseFolder)
        {
            string folderName = Path.Combine(baseFolder, "Instructions\\");
            if (!Directory.Exists(folderName))
            {
                Log.Error("Images folder: " + folderName + " does not exist");
                return false;
            }

            var pngFiles = GetPngFiles(folderName);
            if (pngFiles.Length < Settings.Default.WmtInstructionsImageCount)
            {
                Log.Error(folderName + " is missing images");
                return false;
            }

            foreach (var neededName in new List<string>
            {
                "DRInstructions",
                "FRInstructions",
                "IRDRInstructions",
                "IRInstructions",
                "LDFRInstructions",
                "ListPresentationInstructions",
                "ListPresentationInstructions2",
                "MCInstructions",
                "MCTestInstructions",
                "PAInstructions",
                "Password",
            })
            {
                var name = neededName + ".png";
                var fi = pngFiles.FirstOrDefault(f => f.Name == name);
                if (fi == null)
                {
                    Log.Error(name + " is missing from: " + folderName);
                    return false;
                }

                if (fi.Length < 1)
                {
                    Log.Error(fi.FullName + " is less than 1 byte");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ListPresentation, PA and FR need two images per question (prompt and target), IRDR needs
        /// six, and MC needs nine. Any other subtest gets an empty list, so no files are required
        /// for it.
        /// </summary>
        private static List<string> GetItemNames(FolderSubtest folderSubtest, WmtQ q)
        {
            var names = new List<string>();
            switch (folderSubtest.Subtest)
            {
                case WmtSubtestNames.ListPresentation:
                    names.AddRange(new[] { q.Prompt.Item, q.Target.Item });
                    break;
                case WmtSubtestNames.IRDR:
                    names.AddRange(new[] { q.Prompt.Item, q.Target.Item, q.Foil.Item, q.TFoil.Item, q.DFoil.Item, q.DTFoil.Item });
                    break;
                case WmtSubtestNames.MC:
                    names.AddRange(new[] { q.Prompt.Item, q.Target.Item, q.Foil.Item, q.TFoil.Item, q.DFoil.Item, q.DTFoil.Item, q.Bizarre.Item, q.Extra1.Item, q.Extra2.Item });
                    break;
                case WmtSubtestNames.PA:
                    names.AddRange(new[] { q.Prompt.Item, q.Target.Item });
                    break;
                case WmtSubtestNames.FR:
                    names.AddRange(new[] { q.Prompt.Item, q.Target.Item });
                    break;
            }

            return names;
        }

        /// <summary>
        /// The minimum comes from application settings for each subtest. An unknown subtest fails
        /// at once through the default branch.
        /// </summary>
        private bool HasMinImageCount(FolderSubtest folderSubtest, FileInfo[] pngFiles)
        {
            int min = int.MinValue;
            int actual = pngFiles.Length;
            switch (folderSubtest.Subtest)
            {
                case WmtSubtestNames.ListPresentation:
                    min = Settings.Default.WmtListPresentationImageCount;
                    break;
                case WmtSubtestNames.IRDR:
                    min = Settings.Default.WmtIRDRImageCount;
                    break;
                case WmtSubtestNames.MC:
                    min = Settings.Default.WmtMCImageCount;
                    break;
                case WmtSubtestNames.PA:
                    min = Settings.Default.WmtPAImageCount;
                    break;
                case WmtSubtestNames.FR:
                    min = Settings.Default.WmtFRImageCount;
                    break;
                default:
                    return false;
            }

            // The int.MinValue check also fails a folder whose configured minimum is itself
            // int.MinValue, since min keeps its starting value in that case.
            if (actual < min || min == int.MinValue)
            {
                Log.Error(folderSubtest.Folder + " is missing images");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does not check that the folder exists; GetFiles throws DirectoryNotFoundException if it
        /// is missing, so both callers check existence first.
        /// </summary>
        private FileInfo[] GetPngFiles(string folder)
        {
            var directory = new DirectoryInfo(folder);
            return directory.GetFiles("*.png", SearchOption.TopDirectoryOnly);
        }

        /// <summary>
        /// The questions are read once here. Later database changes are not seen by an existing
        /// instance.
        /// </summary>
        public CheckWmtImages()
        {
            DefaultLanguage = WmtService.GetDefaultLanguage();
            WmtQs = WmtService.GetQsSortedByQNum().ToList();
        }

        /// <summary>
        /// this() runs first, so the default language is still queried and then replaced by the
        /// given language.
        /// </summary>
        public CheckWmtImages(Language language)
            : this()
        {
            DefaultLanguage = language;
        }

        #endregion Public Methods
    }
}
