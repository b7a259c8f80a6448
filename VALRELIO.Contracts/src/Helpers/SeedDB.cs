/*
 * Builds the starting contents of a ValrelioContext: six diagnoses with numbered sub-diagnoses,
 * eighteen languages, twenty word-pair questions, comparison groups parsed from an embedded text
 * resource, an admin user and a DBVersion row stamped from the entry assembly's version. The
 * constructor does all of this in a fixed order once the random score pools are ready, and each
 * step only stages entities on the context without saving them. Seed and PopulateCompGroups log
 * and rethrow their failures, while AddLanguages and SetDBVersion log and carry on. The other
 * methods make up test results. PickSingleResponse steers each correct or incorrect choice toward
 * a target raw score, AddResponse turns those choices into WmtResponse entries, and CalculateScore
 * on the result derives the ratios. They all read the wmtQs and languages lists, so Seed must fill
 * both before any result builder runs.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Migrations;
using System.Data.Entity.Validation;
using System.IO;
using System.Linq;
using System.Reflection;
using VALRELIO.Contracts.Model;
using static System.Math;
using VALRELIO.Contracts.Properties;

namespace VALRELIO.Contracts.Helpers
{
    /// <summary>
    /// All seeding happens inside the constructor, so creating an instance is what fills the
    /// context. After that, the public AddTestResult can attach generated results to patients,
    /// using the questions and languages the instance already holds.
    /// </summary>
    public class SeedDB
    {
        /// <summary>
        /// Set once in the constructor. Every seeding method stages its entities on this context.
        /// </summary>
        private ValrelioContext context;

        private WmtQ q1;
        private WmtQ q2;
        private WmtQ q3;
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds the result most recently built by the private AddTestResult overload. Each call
        /// replaces it.
        /// </summary>
        private WmtResult WmtResult;
        /// <summary>
        /// Holds the response most recently built by either AddResponse overload. It is overwritten
        /// on every call, just before that response is added to its result.
        /// </summary>
        private WmtResponse resp;
        private WmtResponse respQ2;
        private WmtResponse respQ3;

        //used by patients
        private List<Patient> patients = new List<Patient>();
        /// <summary>
        /// AddPatsWithOralResults fills this with three named patients, each of whom then gets one
        /// result with oral scores.
        /// </summary>
        private List<Patient> patsWithOralResults = new List<Patient>();

        /// <summary>
        /// Each list starts with a single null. PopulateScoreRanges replaces both with lists of
        /// leading nulls plus score steps, and the constructor runs it before anything picks from
        /// them.
        /// </summary>
        private List<decimal?> decimalsOutOf40 = new List<decimal?> {null};
        private List<decimal?> decimalsOutOf20 = new List<decimal?> { null };

        private IList<WmtDummyName> dummyNames = new List<WmtDummyName>();  //1.0.8.7
        /// <summary>
        /// AddLanguages fills this during Seed. The result builders pick from it at random, or look
        /// up its single default entry, so it must be populated before they run.
        /// </summary>
        private IList<Language> languages = new List<Language>();
        private List<string> diagnosisStrings = new List<string>();

       /// <summary>
       /// Keeps the six seeded diagnoses in id order, alongside the copies staged on the context.
       /// </summary>
       private ObservableCollection<Diagnosis> Diagnoses = new ObservableCollection<Diagnosis>();

        //WMT data for the DB, from WMT-manual, page 17:  The complete vocabularies for these three tests were
        //  assigned in a balanced incomplete design to twelve stimulus packages, each of seven items. 
        //              1	    2	  3	      4	      5	      6	      7
        //Package 1	DOG     CAT	  RABBIT	MOUSE	RAT	      PUPPY	  HAT	
        //Package 2 HAT	    DOG	  CAT	    RABBIT	MOUSE	    RAT	    PUPPY	
        //Package 3 PUPPY   HAT	  DOG	    CAT	    RABBIT	  MOUSE	    RAT	    
        //Package 4 RAT 	  PUPPY	HAT	      DOG	    CAT	      RABBIT	MOUSE	   
        //Package 5 MOUSE	  RAT   PUPPY	  HAT	    DOG	      CAT	    RABBIT	
        //Package 6 RABBIT	MOUSE	RAT	      PUPPY	  HAT	      DOG	    CAT	
        //Package 7	HOG	    TAIL	HOG	      TAIL	  HOG	      TAIL	  HOG	
        //Package 8	TAIL	  HOG	  TAIL	    HOG	    TAIL	    HOG   	TAIL
        //Package 9	HOG   	TAIL	HOG	      TAIL	  HOG	      TAIL  	HOG
        //Package 10 MOUSE	  RAT	  RABBIT  	TAIL	  CAT	      HAT	    HOG
        //Package 11	CAT	    PUPPY	CAT	      CAT	    CAT	      CAT	    CAT 
        //Package 12	CAT 	  CAT	  CAT     	CAT	    CAT	      CAT   	CAT 

        private WmtQItem dog = new WmtQItem("DOG", WmtQItemType.Prompt);
        /// <summary>
        /// The number after each type is a per-item value from 0 to 7, and within the DOG set each
        /// value appears exactly once. These objects are separate from the items attached to wmtQs,
        /// because PopulateQs builds its own WmtQItem instances from strings.
        /// </summary>
        private WmtQItem cat = new WmtQItem("CAT", WmtQItemType.Target, 4);
        private WmtQItem rabbit = new WmtQItem("RABBIT", WmtQItemType.Foil, 2);
        private WmtQItem mouse = new WmtQItem("MOUSE", WmtQItemType.TFoil, 0);
        private WmtQItem rat = new WmtQItem("RAT", WmtQItemType.DFoil, 1);
        private WmtQItem puppy = new WmtQItem("PUPPY", WmtQItemType.DTFoil, 7);
        private WmtQItem hat = new WmtQItem("HAT", WmtQItemType.Bizarre, 5);
        private WmtQItem tail = new WmtQItem("TAIL", WmtQItemType.Extra1, 3);
        private WmtQItem hog = new WmtQItem("HOG", WmtQItemType.Extra2, 6);

        /// <summary>
        /// The words and numbers match the second row of quesDefinitions in PopulateQs. Those rows,
        /// not these fields, become the stored question.
        /// </summary>
        private WmtQItem bicycle = new WmtQItem("BICYCLE", WmtQItemType.Prompt);
        private WmtQItem car = new WmtQItem("CAR", WmtQItemType.Target, 3);
        private WmtQItem tire = new WmtQItem("TIRE", WmtQItemType.Foil, 2);
        private WmtQItem plane = new WmtQItem("PLANE", WmtQItemType.TFoil, 6);
        private WmtQItem wheel = new WmtQItem("WHEEL", WmtQItemType.DFoil, 4);
        private WmtQItem tricycle = new WmtQItem("TRICYCLE", WmtQItemType.DTFoil, 0);
        private WmtQItem foot = new WmtQItem("FOOT", WmtQItemType.Bizarre, 7);
        private WmtQItem scooter = new WmtQItem("SCOOTER", WmtQItemType.Extra1, 1);
        private WmtQItem pedal = new WmtQItem("PEDAL", WmtQItemType.Extra2, 5);

        /// <summary>
        /// The words and numbers match the third row of quesDefinitions in PopulateQs.
        /// </summary>
        private WmtQItem man = new WmtQItem("MAN", WmtQItemType.Prompt);
        private WmtQItem woman = new WmtQItem("WOMAN", WmtQItemType.Target, 5);
        private WmtQItem boy = new WmtQItem("BOY", WmtQItemType.Foil, 4);
        private WmtQItem girl = new WmtQItem("GIRL", WmtQItemType.TFoil, 0);
        private WmtQItem child = new WmtQItem("CHILD", WmtQItemType.DFoil, 1);
        private WmtQItem teenager = new WmtQItem("TEENAGER", WmtQItemType.DTFoil, 7);
        private WmtQItem train = new WmtQItem("TRAIN", WmtQItemType.Bizarre, 3);
        private WmtQItem adult = new WmtQItem("ADULT", WmtQItemType.Extra1, 2);
        private WmtQItem male = new WmtQItem("MALE", WmtQItemType.Extra2, 6);

        /// <summary>
        /// PopulateQs fills this with twenty questions whose QNum runs from 1 to 20 in row order.
        /// The result builders walk it, and its Count scales every target raw score.
        /// </summary>
        private IList<WmtQ> wmtQs = new List<WmtQ>();

        /// <summary>
        /// Choice pools for the first question, filled in the constructor from the item fields
        /// above. Index 0 of the IR prompt and target lists also supplies the first two entries of
        /// the matching PA list.
        /// </summary>
        private List<WmtQItem> Q1_IRPromptChoices = new List<WmtQItem>();
        private List<WmtQItem> Q1_IRTargetChoices = new List<WmtQItem>();
        private List<WmtQItem> Q1_DRPromptChoices = new List<WmtQItem>();
        private List<WmtQItem> Q1_DRTargetChoices = new List<WmtQItem>();
        private List<WmtQItem> Q1_MCChoices = new List<WmtQItem>();
        private List<string> Q1_PAChoices = new List<string>();

        private List<WmtQItem> Q2_IRPromptChoices = new List<WmtQItem>();
        private List<WmtQItem> Q2_IRTargetChoices = new List<WmtQItem>();
        private List<WmtQItem> Q2_DRPromptChoices = new List<WmtQItem>();
        private List<WmtQItem> Q2_DRTargetChoices = new List<WmtQItem>();
        private List<WmtQItem> Q2_MCChoices = new List<WmtQItem>();
        private List<string> Q2_PAChoices = new List<string>();

        private List<WmtQItem> Q3_IRPromptChoices = new List<WmtQItem>();
        private List<WmtQItem> Q3_IRTargetChoices = new List<WmtQItem>();
        private List<WmtQItem> Q3_DRPromptChoices = new List<WmtQItem>();
        private List<WmtQItem> Q3_DRTargetChoices = new List<WmtQItem>();
        private List<WmtQItem> Q3_MCChoices = new List<WmtQItem>();
        private List<string> Q3_PAChoices = new List<string>();

        /// <summary>
        /// Each of these four pools offers null and the counts 0 to 4.
        /// </summary>
        private List<int?> FRPromptChoices = new List<int?>();
        private List<int?> FRTargetChoices = new List<int?>();
        private List<int?> LDFRPromptChoices = new List<int?>();
        private List<int?> LDFRTargetChoices = new List<int?>();

        /// <summary>
        /// The constructor order matters. The choice lists are filled first because each PA list
        /// reads index 0 of its IR lists. PopulateScoreRanges then runs before any oral score pick,
        /// and Seed must finish before anything uses languages or wmtQs.
        /// </summary>
        public SeedDB(ValrelioContext db)
        {
            Log.Info("SeedDB C'Tor");

            context = db;

            //test01/test02/test03 for IR only pull from these
            Q1_IRPromptChoices.AddRange(new[] {dog, rabbit}); //test01
            Q1_IRTargetChoices.AddRange(new[] {cat, mouse});
            //test04/test05/test06 for DR only pull from these
            Q1_DRPromptChoices.AddRange(new[] {dog, rat}); //test04
            Q1_DRTargetChoices.AddRange(new[] {cat, puppy});
            //test08/test09/test10/test11 for multiple choice and PA only pull from these
            Q1_MCChoices.AddRange(new[] {mouse, rat, rabbit, tail, cat, hat, hog, puppy, cat, cat, cat, cat, cat}); //test08
            // Produces DOG, CAT and two fixed strings. Reordering the IR lists above would change
            // the first two entries.
            Q1_PAChoices.AddRange(new[] {Q1_IRPromptChoices[0].Item, Q1_IRTargetChoices[0].Item, "Q1 Intr1", "Q1 Intr2"});

            //add some constants
            Q2_IRPromptChoices.AddRange(new[] {tire, bicycle}); //test03
            Q2_IRTargetChoices.AddRange(new[] {car, plane});
            Q2_DRPromptChoices.AddRange(new[] {wheel, bicycle});
            Q2_DRTargetChoices.AddRange(new[] {car, tricycle});

            Q2_MCChoices.AddRange(new[] {tricycle, scooter, tire, car, wheel, pedal, plane, foot, car, car, car, car, car}); //test11
            // Same pattern for the second question: TIRE, CAR and two fixed strings.
            Q2_PAChoices.AddRange(new[] {Q2_IRPromptChoices[0].Item, Q2_IRTargetChoices[0].Item, "Q2 Intr1", "Q2 Intr2"});
            //test03 for IR only pull from these             
            Q3_IRPromptChoices.AddRange(new[] {boy, man});
            Q3_IRTargetChoices.AddRange(new[] {girl, woman});
            Q3_DRPromptChoices.AddRange(new[] {child, man});
            Q3_DRTargetChoices.AddRange(new[] {teenager, woman});
            //test08/test09/test10/test11 for multiple choice pull from these
            Q3_MCChoices.AddRange(new[] {girl, child, adult, train, boy, woman, male, teenager, woman, woman, woman, woman, woman}); //test08
            // Same pattern for the third question: BOY, GIRL and two fixed strings.
            Q3_PAChoices.AddRange(new[] {Q3_IRPromptChoices[0].Item, Q3_IRTargetChoices[0].Item, "Q3 Intr1", "Q3 Intr2"});


            FRPromptChoices.AddRange(new int?[] {null, 0, 1, 2, 3, 4});
            FRTargetChoices.AddRange(new int?[] {null, 0, 1, 2, 3, 4});

            LDFRPromptChoices.AddRange(new int?[] {null, 0, 1, 2, 3, 4});
            LDFRTargetChoices.AddRange(new int?[] {null, 0, 1, 2, 3, 4});


            // Until this runs, decimalsOutOf40 and decimalsOutOf20 each hold only a single null.
            PopulateScoreRanges();

            // Seed rethrows its errors. A failure there stops the constructor before comp groups,
            // the default user and the version row are staged.
            Seed();
            PopulateCompGroups();
            AddDefaultUser();
            // Runs last. Its errors are only logged, so a failure reading the assembly version
            // does not undo or abort the earlier staging.
            SetDBVersion();
        }

        /// <summary>
        /// Records the entry assembly's four version parts, plus the local time, as a DBVersion
        /// row. If anything throws, it logs the error and adds no row.
        /// </summary>
        private void SetDBVersion()
        {
            try
            {
                // GetEntryAssembly can return null, for instance when the code is hosted from
                // unmanaged code. The NullReferenceException from calling GetName on that null
                // ends up in the catch below.
                var assemblyVersion = Assembly.GetEntryAssembly().GetName().Version;

                if (assemblyVersion != null)
                {
                    var dbVersion = new DBVersion()
                    {
                        ValrelioMajor = assemblyVersion.Major,
                        ValrelioMinor = assemblyVersion.Minor,
                        ValrelioBuild = assemblyVersion.Build,
                        ValrelioRevision = assemblyVersion.Revision,
                        AppliedDate = DateTime.Now
                    };
                    // AddOrUpdate without an identifier expression matches rows on the entity key.
                    // Whether this inserts or updates therefore depends on how DBVersion keys are
                    // assigned.
                    context.DBVersions.AddOrUpdate(dbVersion);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error setting DBVersion", e);
            }
        }


        /// <summary>
        /// Stages diagnoses, languages and questions, in that order. Any exception is logged and
        /// rethrown to the constructor.
        /// </summary>
        private void Seed()
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");

            try
            {
                //add wmt constant values
                SeedDiagnoses(context);
                // AddLanguages swallows its own errors, so a failure inside it does not reach this
                // catch and can leave languages partly filled.
                AddLanguages(context);

                // PopulateQs only builds the in-memory wmtQs list. The loop below is what stages
                // each question on the context.
                PopulateQs();

                foreach (WmtQ q in wmtQs)
                {
                    context.WmtQs.AddOrUpdate(q);
                }
            }
            catch (Exception e)
            {
                Log.Error("Error in Seed", e);
                throw;
            }
        }

        /// <summary>
        /// Reads the embedded Groups resource line by line. A line starting with 'C' opens a
        /// category. Any other line that splits into 17 whitespace-separated fields becomes one
        /// CompGroup under the latest category, holding a flag triple, a size, seven subtest means,
        /// seven standard deviations and a name. Any exception is logged and rethrown, so one bad
        /// line stops the whole import.
        /// </summary>
        private void PopulateCompGroups()
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");
            // The resource bytes go through a MemoryStream. StreamReader detects the encoding from
            // a byte order mark and otherwise reads the bytes as UTF-8.
            using (var reader = new StreamReader(new MemoryStream(Properties.Resources.Groups)))
            {
                try
                {
                    string line;
                    var compGroups = new List<CompGroup>();
                    var categorys = new List<Category>();
                    // This placeholder is what groups get before any 'C' line appears. It is
                    // attached only if its Name is non-empty.
                    Category currentCategory = new Category();

                    while ((line = reader.ReadLine()) != null)
                    {
                        // An empty line makes line[0] throw IndexOutOfRangeException, which the
                        // catch logs and rethrows, so the resource must contain no blank lines.
                        // For a header such as "C Adult norms", the split keeps everything after
                        // the first whitespace, giving the category name "Adult norms". A bare "C"
                        // with nothing after it throws.
                        if (line[0] == 'C')
                        {
                            var splitLine = line.Split(null, 2);
                            currentCategory = new Category(splitLine[1]);
                            categorys.Add(currentCategory);
                        }
                        else
                        {
                            //http://stackoverflow.com/questions/4832996/parse-csv-files-in-c-sharp

                            var values = line.Split(null, 17);

                            // A null separator splits on whitespace, and the limit of 17 leaves
                            // the rest of the line in values[16], so a group name may contain
                            // spaces. Runs of whitespace are not merged: two spaces in a row
                            // create an empty field, which shifts the columns or fails to convert.
                            // Lines with fewer than 17 fields are skipped without any error.
                            if (values.Length == 17)
                            {
                                CompGroup compGroup = new CompGroup();

                                // Every group read after a header shares that one Category object,
                                // so they all point at the same category instance.
                                if (!string.IsNullOrEmpty(currentCategory.Name))
                                {
                                    compGroup.Category = currentCategory;
                                }

                                // The first field must be exactly three letters: standard or base,
                                // then effort, then adult or child. Any other length aborts the
                                // import through the catch.
                                if (values[0].Length != 3)
                                {
                                    throw new InvalidOperationException("Does not contain three characters for IsStd, Effort and IsAdult");
                                }

                                // A letter that matches none of the cases leaves that property at
                                // its default. For example, "ZmA" gives IsStd and IsBase true,
                                // Effort Mixed and IsAdult true, while "Ng?" gives IsStd false,
                                // Effort Good and leaves IsAdult unset.
                                switch (values[0][0])
                                {
                                    case 'Y':
                                        compGroup.IsStd = true;
                                        break;
                                    case 'N':
                                        compGroup.IsStd = false;
                                        break;
                                    case 'Z':
                                        // 'Z' is the only code that sets IsBase, and it also sets
                                        // IsStd.
                                        compGroup.IsStd = true;    //base is also standard
                                        compGroup.IsBase = true;
                                        break;
                                    default:
                                        break;
                                }

                                switch (values[0][1])
                                {
                                    case 'g':
                                        compGroup.Effort = Efforts.Good;
                                        break;
                                    case 'p':
                                        compGroup.Effort = Efforts.Poor;
                                        break;
                                    case 'm':
                                        compGroup.Effort = Efforts.Mixed;
                                        break;
                                    default:
                                        break;
                                }
                                switch (values[0][2])
                                {
                                    case 'A':
                                        compGroup.IsAdult = true;
                                        break;
                                    case 'C':
                                        compGroup.IsAdult = false;
                                        break;
                                    default:
                                        break;
                                }


                                // values[1] is the group size. Convert.ToInt32 throws
                                // FormatException if the text is not a whole number.
                                compGroup.N = Convert.ToInt32(values[1]);

                                // The invariant culture makes '.' the decimal separator whatever
                                // the machine's regional settings, so "12.5" parses the same
                                // everywhere.
                                var cultureInfo = System.Globalization.CultureInfo.InvariantCulture;
                                //http://stackoverflow.com/questions/7515746/decimal-number-output-in-european-format

                                decimal meanIR = Convert.ToDecimal(values[2], cultureInfo);
                                decimal sdIR = Convert.ToDecimal(values[9], cultureInfo);

                                // Means are in values[2] to values[8] and standard deviations
                                // seven columns later, in values[9] to values[15], both in the
                                // order IR, DR, CNS, MC, PA, FR, LDFR. A value of exactly zero is
                                // stored as null. For example, an IR mean written as 0.00 gives a
                                // null Score, while 0.01 is kept.
                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.IR, Score = meanIR == 0.00M ? null : (decimal?)meanIR, StdDev = sdIR == 0 ? null : (decimal?)sdIR });

                                decimal meanDR = Convert.ToDecimal(values[3], cultureInfo);
                                decimal sdDR = Convert.ToDecimal(values[10], cultureInfo);

                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.DR, Score = meanDR == 0.00M ? null : (decimal?)meanDR, StdDev = sdDR == 0 ? null : (decimal?)sdDR });

                                decimal meanCNS = Convert.ToDecimal(values[4], cultureInfo);
                                decimal sdCNS = Convert.ToDecimal(values[11], cultureInfo);

                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.CNS, Score = meanCNS == 0.00M ? null : (decimal?)meanCNS, StdDev = sdCNS == 0 ? null : (decimal?)sdCNS });


                                decimal meanMC = Convert.ToDecimal(values[5], cultureInfo);
                                decimal sdMC = Convert.ToDecimal(values[12], cultureInfo);

                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.MC, Score = meanMC == 0.00M ? null : (decimal?)meanMC, StdDev = sdMC == 0 ? null : (decimal?)sdMC });


                                decimal meanPA = Convert.ToDecimal(values[6], cultureInfo);
                                decimal sdPA = Convert.ToDecimal(values[13], cultureInfo);

                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.PA, Score = meanPA == 0.00M ? null : (decimal?)meanPA, StdDev = sdPA == 0 ? null : (decimal?)sdPA });


                                decimal meanFR = Convert.ToDecimal(values[7], cultureInfo);
                                decimal sdFR = Convert.ToDecimal(values[14], cultureInfo);

                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.FR, Score = meanFR == 0.00M ? null : (decimal?)meanFR, StdDev = sdFR == 0 ? null : (decimal?)sdFR });

                                decimal meanLDFR = Convert.ToDecimal(values[8], cultureInfo);
                                decimal sdLDFR = Convert.ToDecimal(values[15], cultureInfo);

                                compGroup.Subtests.Add(new CompGroupSubtest() { Subtest = WmtSubtestNames.LDFR, Score = meanLDFR == 0.00M ? null : (decimal?)meanLDFR, StdDev = sdLDFR == 0 ? null : (decimal?)sdLDFR });

                                // The last field holds the group name, including any inner spaces.
                                compGroup.Name = values[16];


                                compGroups.Add(compGroup);
                                // Staged with Add, so each run stages every group as a new entity.
                                context.CompGroups.Add(compGroup);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error("Error in PopulateCompGroups", e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds one result for a patient so that each non-null ratio in 0 to 1 is approached by
        /// steering per-question correctness. It then marks the matching subtests complete and
        /// calls CalculateScore. A null ratio gives no correct answers for that subtest and leaves
        /// it unmarked. qCount and cnsPcent are accepted but play no part in the result.
        /// </summary>
        public void AddTestResult(Patient pat, decimal? ir, decimal? dr, decimal? mc, decimal? pa, decimal? fr, decimal? ldfr, int? qCount = null, decimal? cnsPcent = null)
        {
            // IR, DR, FR and LDFR record both a prompt and a target answer per question, so their
            // targets are scaled by 2. MC and PA record one answer each.
            int answersPerQ = 2;
            int corRaw = 0;
            int irScore = 0;
            int drScore = 0;
            int mcScore = 0;
            int paScore = 0;
            int frScore = 0;
            int ldfrScore = 0;

            // The language is picked at random from the seeded list, so Seed must have run first.
            var result = new WmtResult(pat, languages.PickRandom());
            pat.WmtResults.Add(result);

            // Ordering by QNum makes qLeft count down. With 20 questions, QNum 1 gives qLeft 20
            // and QNum 20 gives qLeft 1.
            foreach (WmtQ q in wmtQs.OrderBy(q => q.QNum))
            {
                var qLeft = wmtQs.Count - q.QNum + 1;
                int moreNeeded;

                // A null ratio aims at no correct answers, not at the previous subtest's target.
                corRaw = 0;
                if (ir != null)
                {
                    // Convert.ToInt32 on a decimal rounds halves to even. For example, ir = 0.5
                    // gives 0.5 × 20 × 2 = 20 correct IR answers, while ir = 0.3125 gives 12.5,
                    // which rounds to 12.
                    corRaw = Convert.ToInt32(ir * wmtQs.Count * answersPerQ);
                }
                // The prompt and target calls share irScore, so both answers draw on one running
                // total toward corRaw. The second call sees the first call's increment.
                irScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, irScore, out var irPromptCorrect);
                irScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, irScore, out var irTargetCorrect);

                corRaw = 0;
                if (dr != null)
                {
                    corRaw = Convert.ToInt32(dr * wmtQs.Count * answersPerQ);
                }
                drScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, drScore, out var drPromptCorrect);
                drScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, drScore, out var drTargetCorrect);

                corRaw = 0;
                if (mc != null)
                {
                    // MC has one answer per question, so mc = 0.75 with 20 questions aims at 15
                    // correct.
                    corRaw = Convert.ToInt32(mc * wmtQs.Count);
                }
                mcScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, mcScore, out var mcCorrect);

                corRaw = 0;
                if (pa != null)
                {
                    corRaw = Convert.ToInt32(pa * wmtQs.Count);
                }
                paScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, paScore, out var paCorrect);

                corRaw = 0;
                if (fr != null)
                {
                    corRaw = Convert.ToInt32(fr * wmtQs.Count * answersPerQ);
                }
                frScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, frScore, out var frPromptCorrect);
                // SetFRCount turns the correct or incorrect decision into a recall count. The FR
                // and LDFR targets are still counted in decisions, not in the counts produced
                // here.
                var frPromptNumCorrect = SetFRCount(frPromptCorrect);

                frScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, frScore, out var frTargetCorrect);
                var frTargetNumCorrect = SetFRCount(frTargetCorrect);

                corRaw = 0;
                if (ldfr != null)
                {
                    corRaw = Convert.ToInt32(ldfr * wmtQs.Count * answersPerQ);
                }
                ldfrScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, ldfrScore, out var ldfrPromptCorrect);
                var ldfrPromptNumCorrect = SetFRCount(ldfrPromptCorrect);

                ldfrScore = PickSingleResponse(qLeft, corRaw, out moreNeeded, ldfrScore, out var ldfrTargetCorrect);
                var ldfrTargetNumCorrect = SetFRCount(ldfrTargetCorrect);


                // AddResponse maps each false flag to a foil item. MC and PA answers judged wrong
                // are stored as null, because no wrong item or string is passed here.
                AddResponse(result, q, irPromptCorrect, irTargetCorrect, drPromptCorrect, drTargetCorrect, mcCorrect, paCorrect, frPromptNumCorrect, frTargetNumCorrect, ldfrPromptNumCorrect, ldfrTargetNumCorrect);
            }

            // These run in subtest order, so NextSubtest ends at the subtest after the last
            // non-null ratio. For example, with only ir and dr given it becomes MC, and any
            // non-null ldfr makes it Finished.
            if (ir != null) { result.NextSubtest = WmtSubtestNames.DR; result.IsIRCompleted = true; }
            if (dr != null) { result.NextSubtest = WmtSubtestNames.MC; result.IsDRCompleted = true; }
            if (mc != null) { result.NextSubtest = WmtSubtestNames.PA; result.IsMCCompleted = true; }
            if (pa != null) { result.NextSubtest = WmtSubtestNames.FR; result.IsPACompleted = true; }
            if (fr != null) { result.NextSubtest = WmtSubtestNames.LDFR; result.IsFRCompleted = true; }
            if (ldfr != null) { result.IsLDFRCompleted = true; result.NextSubtest = WmtSubtestNames.Finished; }

            // Ratios are computed from the stored responses. Because the steering can fall short
            // near the end, they may differ slightly from the inputs.
            result.CalculateScore();

            if ((result.IRScoreRatio != null) &&
                (result.DRScoreRatio != null) &&
                (result.MCScoreRatio != null) &&
                (result.PAScoreRatio != null) &&
                (result.FRScoreRatio != null) &&
                (result.LDFRScoreRatio != null) &&
                (Abs((decimal)result.IRScoreRatio - ir.Value) < 0.001m) &&
                (Abs((decimal)result.DRScoreRatio - dr.Value) < 0.001m) &&
                (Abs((decimal)result.MCScoreRatio - mc.Value) < 0.001m) &&
                (Abs((decimal)result.PAScoreRatio - pa.Value) < 0.001m) &&
                (Abs((decimal)result.LDFRScoreRatio - ldfr.Value) < 0.001m)
                )
            { }
        }

        /// <summary>
        /// A correct answer becomes a count from 1 to 4, since the upper bound of Next is
        /// exclusive. An incorrect one becomes null or 0, each with equal chance.
        /// </summary>
        private static int? SetFRCount(bool isCorrect)
        {
            return isCorrect ? RandomSingleton.Instance.Next(1, 5) : RandomSingleton.Instance.Next(0, 2) == 1 ? (int?)null : 0;
        }



        /// <summary>
        /// Decides one answer and returns curRaw, plus 1 if that answer is correct. moreScoreNeeded
        /// is set to the shortfall before this answer is decided.
        /// </summary>
        private static int PickSingleResponse(int qsLeft, int finalRaw, out int moreScoreNeeded, int curRaw, out bool isCorrect)
        {
            int tmpCurRawInt = curRaw;
            moreScoreNeeded = finalRaw - tmpCurRawInt;

            // Once the target is reached, every later answer is wrong, so the running total never
            // passes finalRaw. A finalRaw of 0 or less makes every answer wrong.
            if (tmpCurRawInt >= finalRaw)
            {
                isCorrect = false;
            }
            else if (moreScoreNeeded >= qsLeft)
            {
                // The answer is forced correct when the shortfall is at least the number of
                // questions left. For example, finalRaw 10, curRaw 8 and qsLeft 2 give 2 >= 2, so
                // the answer is correct and 9 is returned.
                isCorrect = true;
            }
            else
            {
                // Otherwise it is a fair coin flip, which gives each generated result a different
                // pattern of right and wrong answers.
                isCorrect = RandomTrueOrFalse();
            }

            if (isCorrect)
            {
                tmpCurRawInt = tmpCurRawInt + 1;
            }

            return tmpCurRawInt;
        }


        /// <summary>
        /// Gives the patient one complete result in the default language, with every answer right
        /// or every answer wrong. The result is also kept in the WmtResult field.
        /// </summary>
        private void AddTestResult(Patient pat, bool isAllCorrect = false, bool isAllFalse = false)
        {
            // Single throws InvalidOperationException unless exactly one language has IsDefault
            // set.
            WmtResult = new WmtResult(pat, languages.Where(l => l.IsDefault).Single());
            pat.WmtResults.Add(WmtResult);

            foreach (WmtQ q in wmtQs)
            {
                // isAllCorrect is checked first, so with both flags true every answer is correct.
                // With both false, no responses are added, but the result is still marked complete
                // below.
                if (isAllCorrect)
                {
                    AddResponseAllCorrect(WmtResult, q);
                }
                else if (isAllFalse)
                {
                    // A wrong answer uses the question's Bizarre item as the MC choice and the
                    // literal "wrong" as the PA text.
                    AddResponseAllWrong(WmtResult, q, q.Bizarre, "wrong");
                }
            }
            //needed to get reporter to work
            WmtResult.IsIRCompleted = true;
            WmtResult.IsDRCompleted = true;
            WmtResult.IsMCCompleted = true;
            WmtResult.IsPACompleted = true;
            WmtResult.IsFRCompleted = true;
            WmtResult.IsLDFRCompleted = true;
            WmtResult.NextSubtest = WmtSubtestNames.Finished;
        }
        /// <summary>
        /// Every choice is correct and each recall count is 1. Reaction times keep their 1000
        /// defaults.
        /// </summary>
        private void AddResponseAllCorrect(WmtResult result, WmtQ q)
        {
            AddResponse(result, q, true, true, true, true, true, true, 1, 1, 1, 1);
        }
        /// <summary>
        /// Every choice is wrong and all four recall counts are null. The caller supplies the wrong
        /// MC item and PA text.
        /// </summary>
        private void AddResponseAllWrong(WmtResult result, WmtQ q, WmtQItem mc, string pa)
        {
            AddResponse(result, q, false, false, false, false, false, false, null, null, null, null, mc, pa);
        }


        /// <summary>
        /// Builds a response from correct or incorrect flags rather than explicit items, then
        /// appends it to the result. It also keeps the response in the resp field.
        /// </summary>
        private void AddResponse(WmtResult result, WmtQ q,
                                bool irPromptCorrect = true,
                                bool irTargetCorrect = true,
                                bool drPromptCorrect = true,
                                bool drTargetCorrect = true,
                                bool mcCorrect = true,
                                bool paCorrect = true,
                                int? frPrompt = 1,
                                int? frTarget = 1,
                                int? ldfrPrompt = 1,
                                int? ldfrTarget = 1,
                                WmtQItem mcIncorrectItem = null,
                                string paIncorrectString = null,
                                long? irPromptRT = 1000, long? irTargetRT = 1000, long? drPromptRT = 1000, long? drTargetRT = 1000, long? mcRT = 1000)
        {
            // A wrong IR prompt or target stores the question's Foil or TFoil, and a wrong DR
            // prompt or target stores DFoil or DTFoil. A correct MC stores the target item, and a
            // correct PA stores the target's text. A wrong MC or PA stores whatever was passed,
            // which is null by default.
            resp = new WmtResponse(q)
            {

                IRPrompt = irPromptCorrect ? q.Prompt : q.Foil,
                IRTarget = irTargetCorrect ? q.Target : q.TFoil,
                DRPrompt = drPromptCorrect ? q.Prompt : q.DFoil,
                DRTarget = drTargetCorrect ? q.Target : q.DTFoil,
                MC = mcCorrect ? q.Target : mcIncorrectItem, //"wrong",
                PA = paCorrect ? q.Target.Item : paIncorrectString,
                FRPrompt = frPrompt,
                FRTarget = frTarget,
                LDFRPrompt = ldfrPrompt,
                LDFRTarget = ldfrTarget,
                IRPromptRT = irPromptRT,
                IRTargetRT = irTargetRT,
                DRPromptRT = drPromptRT,
                DRTargetRT = drTargetRT,
                MCRT = mcRT
            };


            result.Responses.Add(resp);
        }
        /// <summary>
        /// Stores the given items and text exactly as passed, for callers that choose each answer
        /// themselves. It appends to the result in the same way as the flag-based overload.
        /// </summary>
        private void AddResponse(WmtResult result, WmtQ q,
                                WmtQItem ir_Prompt_or_Foil, WmtQItem ir_Target_or_TFoil,
                                WmtQItem dr_Prompt_or_DFoil, WmtQItem dr_Target_or_DTFoil,
                                WmtQItem mc_Target_or_AnyQItem,
                                string pa_TargetDotItem_or_string,
                                int? frPrompt,
                                int? frTarget,
                                int? ldfrPrompt,
                                int? ldfrTarget,
                                long? irPromptRT = 1000, long? irTargetRT = 1000, long? drPromptRT = 1000, long? drTargetRT = 1000, long? mcRT = 1000
                                )
        {
            resp = new WmtResponse(q)
            {
                IRPrompt = ir_Prompt_or_Foil,
                IRTarget = ir_Target_or_TFoil,
                DRPrompt = dr_Prompt_or_DFoil,
                DRTarget = dr_Target_or_DTFoil,
                MC = mc_Target_or_AnyQItem,
                PA = pa_TargetDotItem_or_string,
                FRPrompt = frPrompt,
                FRTarget = frTarget,
                LDFRPrompt = ldfrPrompt,
                LDFRTarget = ldfrTarget,
                IRPromptRT = irPromptRT,
                IRTargetRT = irTargetRT,
                DRPromptRT = drPromptRT,
                DRTargetRT = drTargetRT,
                MCRT = mcRT
            };
            result.Responses.Add(resp);
        }


        #region Methods
        /// <summary>
        /// Builds the twenty questions in memory from fixed rows. Seed then stages them.
        /// </summary>
        private void PopulateQs()
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");

            // Each row has 19 entries: the prompt word, then eight word-and-number pairs for
            // Target, Foil, TFoil, DFoil, DTFoil, Bizarre, Extra1 and Extra2, then two booleans. A
            // row with fewer entries makes the indexing below throw.
            var quesDefinitions = new List<List<Object>> {
                new List<object> { "DOG", "CAT", 4, "RABBIT", 2, "MOUSE", 0, "RAT", 1, "PUPPY", 7,  "HAT", 5, "TAIL", 3, "HOG", 6, true,  true },
                new List<object> { "BICYCLE", "CAR", 3, "TIRE", 2, "PLANE", 6, "WHEEL", 4, "TRICYCLE", 0, "FOOT", 7, "SCOOTER", 1, "PEDAL", 5,  false,  true },
                new List<object> { "MAN", "WOMAN", 5, "BOY", 4, "GIRL", 0, "CHILD", 1, "TEENAGER", 7, "TRAIN", 3, "ADULT", 2, "MALE", 6,  false, false },
            };


            // Seventeen more rows, for twenty in all. A row's position sets its QNum, so inserting
            // a row renumbers every question after it.
            quesDefinitions.AddRange(new List<List<Object>> {
                new List<object> { "TRAIN", "VAN", 1, "BUS", 0, "TRUCK", 2, "STATION", 6, "VEHICLE", 3, "HOUSE", 7, "ELEVATOR", 4, "CART", 5, true,  true },
                new List<object> { "GARAGE", "SHED", 0, "BARN", 2, "STABLE", 5, "CABIN", 7, "CHIMNEY", 4, "PIN", 3, "ROOF", 1, "ROOM", 6,  true,  true },
                new List<object> { "ROAD", "TRAFFIC", 3, "PATH", 0, "SHOULDER", 6, "HIGHWAY", 1, "JAM", 4, "HAM", 7, "LANE", 2, "SPEEDER", 5,  false,  true },
                new List<object> { "TAIL", "FUR", 7, "LEG", 0, "WHISKER", 6, "COAT", 1, "HAIR", 3, "RUBY", 5, "BRUSH", 2, "NOSE", 4,  false,  true },
                new List<object> { "PIG", "BACON", 2, "COW", 0, "BEEF", 5, "FEED", 1, "HAM", 6, "HOUSE", 7, "VEAL", 3, "LAMB", 4,  false,  false },
                new List<object> { "HAT", "SCARF", 6, "GLOVE", 2, "COAT", 1, "SHIRT", 4, "BONNET", 7, "STEAK", 3, "SOCK", 0, "TOWEL", 5,  false,  true },
                new List<object> { "TREE", "LAKE", 1, "LEAF", 0, "STREAM", 6, "POND", 2, "BARK", 3, "OIL", 5, "BRANCH", 4, "WATER", 7,  false,  false },
                new List<object> { "TEA", "MILK", 5, "JUICE", 7, "CREAM", 0, "DRINK", 2, "COFFEE", 3, "ANIMAL", 1, "SUGAR", 4, "POP", 6,  true,  true },
                new List<object> { "SALT", "SUGAR", 4, "PEPPER", 1, "SPICE", 2, "VINEGAR", 7, "TASTE", 5, "STROLLER", 0, "SWEETENER", 3, "CUP", 6,  false,  true },
                new List<object> { "MUG", "GLASS", 0, "CUP", 1, "VASE", 2, "JUG", 7, "POT", 5, "DANGER", 4, "PAN", 3, "PINT", 6,  false,  true },
                new List<object> { "FIRE", "WATER", 7, "FLAME", 0, "ICE", 1, "SMOKE", 4, "CANDLE", 6, "PANTS", 3, "SNOW", 2, "WAX", 5,  false,  true },
                new List<object> { "DIAMOND", "RING", 2, "ROCK", 4, "EARRING", 3, "BRACELET", 0, "JEWEL", 1, "TIRE", 7, "NECKLACE", 5, "BROOCH", 6, false, true },
                new List<object> { "KNIFE", "TEASPOON", 4, "FORK", 1, "TABLESPOON", 2, "PLATE", 3, "SPOON", 0, "PEN", 5, "BOWL", 6, "JUG", 7,  false,  true },
                new List<object> { "STEREO", "SPEAKER", 6, "RADIO", 0, "AMPLIFIER", 7, "DISK", 3, "SOUND", 5, "BELT", 2, "CABINET", 1, "MUSIC", 4,  true,  false },
                new List<object> { "COMPUTER", "PRINTER", 0, "DISK", 3, "CABLE", 1, "TERMINAL", 5, "KEYBOARD", 2, "TOOTH", 6, "MOUSE", 4, "SCREEN", 7,  true,  false },
                new List<object> { "CARPET", "FLOOR", 2, "MAT", 4, "WALL", 1, "TILE", 7, "ROOM", 0, "WINE", 6, "RUG", 3, "ROOF", 5,  true,  false },
                new List<object> { "FISH", "FIN", 7, "SKIN", 0, "SCALES", 6, "TUNA", 5, "GILL", 2, "FLOWER", 3, "TAIL", 1, "COD", 4,  false,  false },
            });
            

            // i runs from 1, so QNum is 1-based and equals the row position. quesDefinitions[i -
            // 1] is the matching row, and Convert turns the boxed values back into int and bool.
            for (int i = 1; i <= quesDefinitions.Count; i++)
            {
                wmtQs.Add(new WmtQ(i,
                    new WmtQItem(quesDefinitions[i - 1][0].ToString(), WmtQItemType.Prompt),
                    new WmtQItem(quesDefinitions[i - 1][1].ToString(), WmtQItemType.Target, Convert.ToInt32(quesDefinitions[i - 1][2])),
                    new WmtQItem(quesDefinitions[i - 1][3].ToString(), WmtQItemType.Foil, Convert.ToInt32(quesDefinitions[i - 1][4])),
                    new WmtQItem(quesDefinitions[i - 1][5].ToString(), WmtQItemType.TFoil, Convert.ToInt32(quesDefinitions[i - 1][6])),
                    new WmtQItem(quesDefinitions[i - 1][7].ToString(), WmtQItemType.DFoil, Convert.ToInt32(quesDefinitions[i - 1][8])),
                    new WmtQItem(quesDefinitions[i - 1][9].ToString(), WmtQItemType.DTFoil, Convert.ToInt32(quesDefinitions[i - 1][10])),
                    new WmtQItem(quesDefinitions[i - 1][11].ToString(), WmtQItemType.Bizarre, Convert.ToInt32(quesDefinitions[i - 1][12])),
                    new WmtQItem(quesDefinitions[i - 1][13].ToString(), WmtQItemType.Extra1, Convert.ToInt32(quesDefinitions[i - 1][14])),
                    new WmtQItem(quesDefinitions[i - 1][15].ToString(), WmtQItemType.Extra2, Convert.ToInt32(quesDefinitions[i - 1][16])),
                    Convert.ToBoolean(quesDefinitions[i - 1][17]),
                    Convert.ToBoolean(quesDefinitions[i - 1][18])));
            }
        }



        /// <summary>
        /// Stages one user with the default username and the Admin role. Add always marks it as new
        /// rather than matching an existing user.
        /// </summary>
        private void AddDefaultUser()
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");

            var DefaultUser = new User(User.DEFAULT_USERNAME, new List<Role> { new Role(RoleName.Admin) });
            context.Users.Add(DefaultUser);
        }
        #region OralTestResults

        /// <summary>
        /// Stages three fixed patients, each with one result in a random language. Each result
        /// holds seven oral subtest scores picked from the score pools, and any score may be null.
        /// </summary>
        private void AddPatsWithOralResults(ValrelioContext context)
        {
            //      add some patients/results with oral results
            var pat = new Patient { FirstName = "Oral Random 1", LastName = "Oral Random 1" };
            patsWithOralResults.Add(pat);

            pat = new Patient { FirstName = "Oral Random 2", LastName = "Oral Random 2" };
            patsWithOralResults.Add(pat);

            pat = new Patient { FirstName = "Oral Random 3", LastName = "Oral Random 3" };
            patsWithOralResults.Add(pat);


            foreach (Patient patient in patsWithOralResults)
            {
                var result = new WmtResult(patient, languages.PickRandom());
                // The patient is staged before its result is attached.
                context.Patients.Add(patient);

                patient.WmtResults.Add(result);

                // IR, DR, CNS, FR and LDFR use the out-of-40 pool, while MC and PA use the
                // out-of-20 pool. Each pick comes from the pool's leading nulls or its score
                // steps.
                var irOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.IR), SubtestDivisors.OutOf40)
                {
                    Score = decimalsOutOf40.PickRandom()
                };

                var drOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.DR), SubtestDivisors.OutOf40)
                {
                    Score = decimalsOutOf40.PickRandom()
                };

                var cnsOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.CNS), SubtestDivisors.OutOf40)
                {
                    Score = decimalsOutOf40.PickRandom()
                };

                var mcOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.MC), SubtestDivisors.OutOf20)
                {
                    Score = decimalsOutOf20.PickRandom()
                };

                var paOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.PA), SubtestDivisors.OutOf20)
                {
                    Score = decimalsOutOf20.PickRandom()
                };


                var frOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.FR), SubtestDivisors.OutOf40)
                {
                    Score = decimalsOutOf40.PickRandom()
                };

                var ldfrOralScore = new OralSubtestScore(new WmtSubtest(WmtSubtestNames.LDFR), SubtestDivisors.OutOf40)
                {
                    Score = decimalsOutOf40.PickRandom()
                };

                result.OralSubtestScores.Add(irOralScore);
                result.OralSubtestScores.Add(drOralScore);
                result.OralSubtestScores.Add(cnsOralScore);
                result.OralSubtestScores.Add(mcOralScore);
                result.OralSubtestScores.Add(paOralScore);
                result.OralSubtestScores.Add(frOralScore);
                result.OralSubtestScores.Add(ldfrOralScore);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds both score pools. Each pool is a few nulls followed by 0 and every multiple of
        /// its divisor step up to 100.
        /// </summary>
        private List<decimal?> PopulateScoreRanges()
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");

            decimalsOutOf40 = new List<decimal?>();
            // A new decimal?[5] adds five nulls, so any pick from this pool can come back empty.
            decimalsOutOf40.AddRange(new decimal?[5]);

            // Decimal arithmetic avoids binary drift. 100 is included only if it is an exact
            // multiple of the step, and the step must be positive for the loop to end.
            for (decimal i = 0; i <= 100; i += SubtestDivisors.OutOf40)
            {
                decimalsOutOf40.Add(i);
            }


            decimalsOutOf20 = new List<decimal?>();
            // This pool gets three leading nulls.
            decimalsOutOf20.AddRange(new decimal?[3]);

            for (decimal i = 0; i <= 100; i += SubtestDivisors.OutOf20)
            {
                decimalsOutOf20.Add(i);
            }

            return decimalsOutOf40;

        }


        /// <summary>
        /// Builds eighteen languages with ids 1 to 18, each carrying its own dummy names, and
        /// stages them with AddOrUpdate. Errors are logged and not rethrown.
        /// </summary>
        private void AddLanguages(ValrelioContext context)
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");
            try
            {
                // Only English passes true as the third argument, and only Arabic, Farsi and
                // Hebrew pass true as the last. The result builders' default-language lookup
                // expects exactly one default.
                languages.Add(new WmtLanguage(1, "Arabic", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, true));
                languages.Add(new WmtLanguage(2, "Danish", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(3, "Dutch", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));

                // English is the only language here with more than one dummy name. It gets
                // fourteen.
                var wmtDummyNamesCollection = new ObservableCollection<DummyName>
                {
                    new WmtDummyName("Beauchemin Learning Test"),
                    new WmtDummyName("Chicago Memory Battery"),
                    new WmtDummyName("Clinical Memory Battery"),
                    new WmtDummyName("Edmonton Memory Test"),
                    new WmtDummyName("Gerhardt Memory Test"),
                    new WmtDummyName("King Learning Test"),
                    new WmtDummyName("London Memory Battery"),
                    new WmtDummyName("Manchester Memory Test"),
                    new WmtDummyName("Munich Memory Test"),
                    new WmtDummyName("New York Learning Test"),
                    new WmtDummyName("Parker Memory Test"),
                    new WmtDummyName("Pelletier Memory Test"),
                    new WmtDummyName("Pendleton Memory Test"),
                    new WmtDummyName("Taylor Memory Battery"),
                };

                languages.Add(new WmtLanguage(4, "English", true, wmtDummyNamesCollection, false));

                languages.Add(new WmtLanguage(5, "Farsi", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, true));
                languages.Add(new WmtLanguage(6, "French", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                // German is the only language that sets IsTranslatedSubInstructions.
                languages.Add(new WmtLanguage(7, "German", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false) { IsTranslatedSubInstructions = true });
                languages.Add(new WmtLanguage(8, "Greek", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(9, "Hebrew", false, new ObservableCollection<DummyName> { new WmtDummyName("DTM") }, true));
                languages.Add(new WmtLanguage(10, "Italian", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(11, "Japanese", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(12, "Mandarin", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(13, "Portuguese", false, new ObservableCollection<DummyName> { new WmtDummyName("DTM") }, false));
                languages.Add(new WmtLanguage(14, "Punjabi", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(15, "Russian", false, new ObservableCollection<DummyName> { new WmtDummyName("DTM") }, false));
                languages.Add(new WmtLanguage(16, "Spanish", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));
                languages.Add(new WmtLanguage(17, "Turkish", false, new ObservableCollection<DummyName> { new WmtDummyName("D.T.M.") }, false));

                // A separately built collection with the same fourteen names for EnglishFormTwo.
                // Reusing the first collection would put the same WmtDummyName objects under two
                // languages.
                var wmtDummyNamesCollection2 = new ObservableCollection<DummyName>
                {
                    new WmtDummyName("Beauchemin Learning Test"),
                    new WmtDummyName("Chicago Memory Battery"),
                    new WmtDummyName("Clinical Memory Battery"),
                    new WmtDummyName("Edmonton Memory Test"),
                    new WmtDummyName("Gerhardt Memory Test"),
                    new WmtDummyName("King Learning Test"),
                    new WmtDummyName("London Memory Battery"),
                    new WmtDummyName("Manchester Memory Test"),
                    new WmtDummyName("Munich Memory Test"),
                    new WmtDummyName("New York Learning Test"),
                    new WmtDummyName("Parker Memory Test"),
                    new WmtDummyName("Pelletier Memory Test"),
                    new WmtDummyName("Pendleton Memory Test"),
                    new WmtDummyName("Taylor Memory Battery"),
                };

                languages.Add(new WmtLanguage(18, "EnglishFormTwo", false, wmtDummyNamesCollection2, false));

                // Staged only after the whole list is built, so an exception during construction
                // leaves nothing staged but may leave languages partly filled.
                foreach (Language lang in languages)
                {
                    context.Languages.AddOrUpdate(lang);
                }
            }
            catch (Exception e)
            {
                // Seed continues after this. If the list stayed empty, a later random language
                // pick or default-language lookup would find nothing.
                Log.Error("Error adding languages to DB", e);
            }
        }


        /// <summary>
        /// Stages six top-level diagnoses with ids 1 to 6, each with its sub-diagnoses. Each one is
        /// also added to the Diagnoses collection.
        /// </summary>
        private void SeedDiagnoses(ValrelioContext context)
        {
            Log.Info(MethodBase.GetCurrentMethod().Name.ToString() + " STARTED - ");
            //first is Diagnosis, second is SubDiagnosis
            var d1 = new Diagnosis(1, Diagnosis.TBI);
            string[] d1SubDiagnoses = {
                Diagnosis.MildNormal,
                Diagnosis.MildAbnormal,
                Diagnosis.ModerateNormal,
                Diagnosis.ModerateAbnormal,
                Diagnosis.SevereNormal,
                Diagnosis.SevereAbnormal,
                Diagnosis.InsufficientMild,
                Diagnosis.InsufficientModerateSevere,
            };

            // The eight TBI sub-diagnoses get ids 1 to 8 in array order.
            AddSubDiagnoses(d1, d1SubDiagnoses);

            context.Diagnoses.Add(d1);
            Diagnoses.Add(d1);

            var d2 = new Diagnosis(2, "Neurological disease");
            // Nineteen sub-diagnoses, numbered 1 to 19 in the order written.
            string[] d2SubDiagnoses = { "Brain tumor", "Stroke", "Ruptured aneurysm", "Seizure disorder", "Non-epileptic seizures (pseudoseizures)", "Multiple Sclerosis", "Multi-infarct dementia (early, living in community, unsupervised)", "Multi-infarct dementia (early, living in community, always supervised)", "Multi-infarct dementia (advanced, in an institution, needs 24 hours a day care)", "Other dementia (early, please specify if known)", "Other dementia (advanced, please specify if known)", "Fetal Alcohol Syndrome with mental retardation", "Fetal Alcohol Syndrome without mental retardation", "Mental retardation of other cause", "Degenerative motor disease (e.g. Parkinsons, ALS)", "Alcohol dependence", "Korsakoff or Wernicke’s encephalopathy", "Other toxic condition (please specify)", "Other neurological condition (please specify)" };
            AddSubDiagnoses(d2, d2SubDiagnoses);
            context.Diagnoses.Add(d2);

            Diagnoses.Add(d2);



            var d3 = new Diagnosis(3, "Psychiatric disorder");
            // Sixteen sub-diagnoses, numbered 1 to 16.
            string[] d3SubDiagnoses = { "Major depression (never been a psychiatric inpatient)", "Major depression (has been or is a psychiatric inpatient)", "Bipolar disorder", "Schizophrenia or other psychotic disorder (incl. depression with psychotic symptoms)", "Post Traumatic Stress Disorder", "Obsessive-compulsive disorder", "Anxiety based disorder, other than PTSD or OCD", "Fibromyalgia", "Chronic fatigue syndrome", "Pain disorder", "Attention deficit disorder with hyperactivity", "Learning disability", "Conduct disorder", "Antisocial personality disorder", "Other personality disorder", "Other (please specify)" };
            AddSubDiagnoses(d3, d3SubDiagnoses);
            context.Diagnoses.Add(d3);

            Diagnoses.Add(d3);



            // Has no sub-diagnoses and sets IsSpecify, so GetPatientWithRandomFilledProps gives
            // patients with this diagnosis free text instead of a sub-diagnosis.
            var d4 = new Diagnosis(4, "General medical problem") { IsSpecify = true };
            string[] d4SubDiagnoses = { };
            AddSubDiagnoses(d4, d4SubDiagnoses);
            context.Diagnoses.Add(d4);

            Diagnoses.Add(d4);



            var d5 = new Diagnosis(5, "Volunteer or student");
            // Five sub-diagnoses, numbered 1 to 5.
            string[] d5SubDiagnoses = { "Job applicant", "Normal volunteer for study, good effort on testing is reasonably assumed", "Volunteer simulator (i.e. was asked to fake impairment on testing)", "Student claiming learning disability, requesting special accommodation in studies", "Other (please specify)" };
            AddSubDiagnoses(d5, d5SubDiagnoses);
            context.Diagnoses.Add(d5);

            Diagnoses.Add(d5);

            // Also has no sub-diagnoses, but IsSpecify is not set here.
            Diagnosis d6 = new Diagnosis(6, "Other (please specify)");
            string[] d6SubDiagnoses = { };
            AddSubDiagnoses(d6, d6SubDiagnoses);
            context.Diagnoses.Add(d6);

            Diagnoses.Add(d6);
        }

        /// <summary>
        /// Numbers sub-diagnoses from 1 within each diagnosis, so ids repeat across diagnoses. An
        /// empty array adds none.
        /// </summary>
        private static void AddSubDiagnoses(Diagnosis diagnosis, string[] subDiagnosisNames)
        {
            for (int i = 0; i < subDiagnosisNames.Length; i++)
            {
                diagnosis.SubDiagnoses.Add(new SubDiagnosis(i + 1, subDiagnosisNames[i]));
            }
        }

        private static bool RandomTrueOrFalse()
        {
            // Next(0, 2) returns 0 or 1 with equal chance.
            return RandomSingleton.Instance.Next(0, 2) == 1;
        }

        /// <summary>
        /// Next(-1, max) returns -1 to max - 1, and -1 becomes null. With max 3, the results are
        /// null, 0, 1 or 2, each with one chance in four.
        /// </summary>
        private static int? RandomNullableInt(int max)
        {
            var i = RandomSingleton.Instance.Next(-1, max);
            if (i == -1)
                return null;
            return i;
        }
        /// <summary>
        /// Picks uniformly from the seven non-target items, so the result is never the question's
        /// Target.
        /// </summary>
        private static WmtQItem RandomIncorrectMCItem(WmtQ q)
        {
            //pick random incorrect mc from these
            var incorrectMCs = new[] {q.TFoil, q.Foil, q.DFoil, q.DTFoil, q.Bizarre, q.Extra1, q.Extra2};

            var i = RandomSingleton.Instance.Next(incorrectMCs.Length);
            return incorrectMCs[i];
        }
        private static string RandomIncorrectPA()
        {
            // A random 12-character alphanumeric string.
            return Probability.RandomAlphanumericString(12);
        }
        /// <summary>
        /// Returns the target text unchanged four times in six, all upper case once in six and all
        /// lower case once in six.
        /// </summary>
        private static string RandomCorrectPA(WmtQ q)
        {
            string[] correctPAs = {
                                      q.Target.Item ,
                                      q.Target.Item ,
                                      q.Target.Item ,
                                      q.Target.Item ,
                                      q.Target.Item.ToUpper() ,
                                      q.Target.Item.ToLower()
                              };

            var i = RandomSingleton.Instance.Next(correctPAs.Length);
            return correctPAs[i];
        }



        /// <summary>
        /// Makes a patient with random names of 1 to 19 characters, random gender and education,
        /// and a fixed birth date. It throws ArgumentException when diagnoses is null or empty.
        /// </summary>
        public static Patient GetPatientWithRandomFilledProps(ObservableCollection<Diagnosis> diagnoses)
        {
            if (diagnoses == null || diagnoses.Count == 0)
            {
                throw new ArgumentException();
            }

            var pat = new Patient
            {
                FirstName = Probability.RandomAlphanumericString(RandomSingleton.Instance.Next(1, 20)),
                LastName = Probability.RandomAlphanumericString(RandomSingleton.Instance.Next(1, 20)),
                Gender = RandomSingleton.GetRandomEnum<Gender>(false),
                DateOfBirth = new DateOfBirth(Month.Apr, 1, 1980),
                Education = RandomSingleton.GetRandomEnum<Education>(false)
            };

            pat.Diagnosis = RandomSingleton.GetRandomDiagnosis(diagnoses, RandomSingleton.GetRandomBool());

            // A diagnosis with IsSpecify gets free text and no sub-diagnosis. Otherwise a
            // sub-diagnosis is picked, and free text is filled only if that sub-diagnosis has
            // IsSpecify.
            if (pat.Diagnosis.IsSpecify)
            {
                pat.SubDiagnosis = null;
                pat.Specify = Probability.RandomAlphanumericString(RandomSingleton.Instance.Next(1, 20));
            }
            else
            {
                pat.SubDiagnosis = RandomSingleton.GetRandomDiagnosis(pat.Diagnosis.SubDiagnoses, RandomSingleton.GetRandomBool());
                pat.Specify = pat.SubDiagnosis.IsSpecify ? Probability.RandomAlphanumericString(RandomSingleton.Instance.Next(1, 20)) : null;
            }

            return pat;
        }

        /// <summary>
        /// For each patient in the patients list, stages the patient with one result in a random
        /// language, gives every question random answers and reaction times, then marks complete
        /// each subtest whose ratio came out non-null.
        /// </summary>
        private void CreateRandomData(ValrelioContext context)
        {
            foreach (Patient pat in patients)
            {
                var result = new WmtResult(pat, languages.PickRandom());
                context.Patients.Add(pat);

                pat.WmtResults.Add(result);

                // The index walks wmtQs in insertion order, which is QNum order.
                for (var q = 0; q < wmtQs.Count; q++)
                {
                    var mcCorrect = RandomTrueOrFalse();
                    var paCorrect = RandomTrueOrFalse();
                    WmtQItem randomMCTextNullable = null;
                    string randomPATextNullable = null;
                    if (!mcCorrect)
                    {
                        // Only a wrong MC gets an item. A correct one stores the target inside
                        // AddResponse.
                        randomMCTextNullable = RandomIncorrectMCItem(wmtQs[q]);
                    }

                    if (paCorrect)
                    {
                        randomPATextNullable = RandomCorrectPA(wmtQs[q]);
                    }
                    else
                    {
                        randomPATextNullable = RandomIncorrectPA();
                    }

                    // Recall counts are null, 0, 1 or 2. The five reaction times are drawn below
                    // 1000, 900, 700, 800 and 600 respectively.
                    AddResponse(result, wmtQs[q], RandomTrueOrFalse(), RandomTrueOrFalse(), RandomTrueOrFalse(), RandomTrueOrFalse(), mcCorrect, paCorrect,
                        RandomNullableInt(3), RandomNullableInt(3), RandomNullableInt(3), RandomNullableInt(3), randomMCTextNullable, randomPATextNullable,
                        RandomSingleton.Instance.Next(1000), RandomSingleton.Instance.Next(900), RandomSingleton.Instance.Next(700), RandomSingleton.Instance.Next(800),
                        RandomSingleton.Instance.Next(600));
                }


                result.CalculateScore();


                // Completion is decided from the computed ratios, not from any input. The checks
                // run in subtest order, so NextSubtest ends at the subtest after the last non-null
                // ratio. For example, if only the IR and MC ratios are non-null, it becomes PA.
                if (result.IRScoreRatio != null)
                {
                    result.IsIRCompleted = true;
                    result.NextSubtest = WmtSubtestNames.DR;
                }

                if (result.DRScoreRatio != null)
                {
                    result.IsDRCompleted = true;
                    result.NextSubtest = WmtSubtestNames.MC;
                }

                if (result.MCScoreRatio != null)
                {
                    result.IsMCCompleted = true;
                    result.NextSubtest = WmtSubtestNames.PA;
                }

                if (result.PAScoreRatio != null)
                {
                    result.IsPACompleted = true;
                    result.NextSubtest = WmtSubtestNames.FR;
                }
                if (result.FRScoreRatio != null)
                {
                    result.IsFRCompleted = true;
                    result.NextSubtest = WmtSubtestNames.LDFR;
                }

                if (result.LDFRScoreRatio != null)
                {
                    result.IsLDFRCompleted = true;
                    result.NextSubtest = WmtSubtestNames.Finished;
                }


            }
        }
        #endregion
    }
}
