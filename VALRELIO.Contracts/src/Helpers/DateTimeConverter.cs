using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;
using System.Globalization;

namespace VALRELIO.Contracts.Helpers
{
    public class DateTimeConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            DateTime result;
            // The current culture's date, with or without time, as ExportWmt writes it. Else month
            // first, then day, then a four-digit year; month and day may have one or two digits.
            // Any other text returns null rather than throwing.
            string[] formats = new string[] { "MM/dd/yyyy", "M/dd/yyyy", "MM/d/yyyy", "M/d/yyyy"};

            if(DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out result)
                || DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                return result;
            } else
            {
                return null;
            }
        }
    }
}
