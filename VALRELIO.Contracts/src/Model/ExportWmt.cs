/*
 * Turns one WmtResult and its patient into string and enum properties that CsvHelper writes as a
 * single CSV row. ExportWmtMap fixes the column order, headers and converters. Every getter reads
 * through _result and _result.Patient on each call, so both must be non-null and nothing is
 * cached. Dates follow the Culture property, which starts as the current culture and can be
 * changed before writing; missing patient data shows as "?" and missing scores as an empty cell.
 */
using System;
using System.Globalization;
using CsvHelper.Configuration;
using VALRELIO.Contracts.Helpers;

namespace VALRELIO.Contracts.Model
{
    public class ExportWmt
    {
        private readonly WmtResult _result;

        /// <summary>
        /// Percentages get at most one decimal and response times at most two, so 83.33 becomes
        /// "83.3" and 1.237 becomes "1.24".
        /// </summary>
        const string _scoreFormat = @"0.#";
        const string _rtFormat = @"0.##";

        public CultureInfo Culture { get; set; }

        /// <summary>
        /// The short date, a space, then Culture's long time pattern; it is read again on each use,
        /// so a change to Culture takes effect at once.
        /// </summary>
        public string DateAndTimeFormat
        {
            get
            {
                return NoTimeFormat + " " + Culture.DateTimeFormat.LongTimePattern;
            }
        }

        public string NoTimeFormat
        {
            get
            {
                return Culture.DateTimeFormat.ShortDatePattern;
            }
        }

        public string FirstName
        {
            get { return _result.Patient.FirstName; }
        }
        public string LastName
        {
            get { return _result.Patient.LastName; }
        }
        public Gender Gender
        {
            get { return _result.Patient.Gender; }
        }
        public string DateOfBirth
        {
            get
            {
                // Uses DateOfBirth's == operator, which returns true here only when the date is
                // null.
                if (_result.Patient.DateOfBirth == null)
                {
                    return "?";
                }
                return _result.Patient.DateOfBirth.ToDateTime().ToString(NoTimeFormat, Culture);
            }
        }
        public Education Education
        {
            get { return _result.Patient.Education; }
        }
        public string TestDate
        {
            get
            {
                // A test date at exactly midnight is written as a date only; any other time of day
                // adds the long time pattern.
                if (_result.TestDate.TimeOfDay.TotalSeconds == 0.0)
                {
                    return _result.TestDate.ToString(NoTimeFormat, Culture);
                }
                else
                {
                    return _result.TestDate.ToString(DateAndTimeFormat, Culture);
                }
            }
        }

        public string Diagnosis
        {
            get
            {
                // Diagnosis and SubDiagnosis fall back to "?" when the patient has none.
                if (_result.Patient.Diagnosis != null)
                {
                    return _result.Patient.Diagnosis.Name;
                }

                return "?";
            }
        }
        public string SubDiagnosis
        {
            get
            {
                if (_result.Patient.SubDiagnosis != null)
                {
                    return _result.Patient.SubDiagnosis.Name;
                }
                return "?";
            }
        }

        /// <summary>
        /// The Specify field includes a number of possible identifiers that need to be placed in the Specify field.
        /// </summary>
        public string Specify
        {
            get
            {
                // Returned as stored on the patient, with no "?" fallback.
                return _result.Patient.Specify;
            }
        }

        public string IR
        {
            get
            {
                // The ratio is multiplied by 100 before formatting, so 0.875 gives "87.5" and
                // 0.8333 gives "83.3", while a null ratio gives an empty cell. DR, CNS, MC, PA, FR
                // and LDFR repeat these steps. ToString gets no format provider, so the decimal
                // separator follows the thread culture, not Culture.
                int shiftPointsToLeft = 100;
                var result = _result.IRScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }

        public string DR
        {
            get
            {
                int shiftPointsToLeft = 100;
                var result = _result.DRScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }
        public string CNS
        {
            get
            {
                int shiftPointsToLeft = 100;
                var result = _result.CNSScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }
        public string MC
        {
            get
            {
                int shiftPointsToLeft = 100;
                var result = _result.MCScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }
        public string PA
        {
            get
            {
                int shiftPointsToLeft = 100;
                var result = _result.PAScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }
        public string FR
        {
            get
            {
                int shiftPointsToLeft = 100;
                var result = _result.FRScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }
        public string LDFR
        {
            get
            {
                int shiftPointsToLeft = 100;
                var result = _result.LDFRScoreRatio;
                return result == null ? string.Empty : ((decimal)result * shiftPointsToLeft).ToString(_scoreFormat);
            }
        }

        public string IRAvgRT
        {
            get
            {
                // Average response times are written without scaling, with up to two decimals;
                // null gives an empty cell.
                var result = _result.IRAvgRT;
                return result == null ? string.Empty : ((decimal) result).ToString(_rtFormat);
            }
        }

        public string DRAvgRT
        {
            get
            {
                var result = _result.DRAvgRT;
                return result == null ? string.Empty : ((decimal)result).ToString(_rtFormat);
            }
        }
        public string MCAvgRT
        {
            get
            {
                var result = _result.MCAvgRT;
                return result == null ? string.Empty : ((decimal)result).ToString(_rtFormat);
            }
        }

        /// <summary>
        /// Culture is set before any getter can run, because the date getters read it.
        /// </summary>
        public ExportWmt(WmtResult result)
        {
            Culture = CultureInfo.CurrentCulture;
            _result = result;
        }
    }
    
    /// <summary>
    /// Indexes 0 to 18 set the column order. Columns without a Name use the property name as their
    /// header, for example "IR".
    /// </summary>
    public sealed class ExportWmtMap : ClassMap<ExportWmt>
    {
        public ExportWmtMap()
        {
            Map(m => m.LastName).Index(0).Name("Last Name");
            Map(m => m.FirstName).Index(1).Name("First Name");
            // Gender and Education are turned into cell text by the named converters rather than
            // by default conversion.
            Map(m => m.Gender).Index(2).TypeConverter<GenderConverter>();
            Map(m => m.DateOfBirth).Index(3).Name("Date Of Birth");
            Map(m => m.Education).Index(4).TypeConverter<EducationConverter>();
            Map(m => m.TestDate).Index(5).Name("Test Date/Time");
            // Diagnosis is already a string that falls back to "?", and it also passes through
            // NullToQuestionMarkConverter.
            Map(m => m.Diagnosis).Index(6).TypeConverter<NullToQuestionMarkConverter>();
            Map(m => m.SubDiagnosis).Index(7).Name("Subcategory");
            Map(m => m.Specify).Index(8).Name("Specify Other");
            Map(m => m.IR).Index(9);
            Map(m => m.DR).Index(10);
            Map(m => m.CNS).Index(11);
            Map(m => m.MC).Index(12);
            Map(m => m.PA).Index(13);
            Map(m => m.FR).Index(14);
            Map(m => m.LDFR).Index(15);
            Map(m => m.IRAvgRT).Index(16).Name("IR Avg. Response Time (s)");
            Map(m => m.DRAvgRT).Index(17).Name("DR Avg. Response Time (s)");
            Map(m => m.MCAvgRT).Index(18).Name("MC Avg. Response Time (s)");
        }
    }

}
