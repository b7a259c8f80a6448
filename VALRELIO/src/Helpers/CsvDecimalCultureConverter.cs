using System.Globalization;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace VALRELIO.Helpers
{
    /// <summary>
    /// Reads a nullable decimal written in the current culture, as the export writes the scores.
    /// An empty field reads as null.
    /// </summary>
    public class CsvDecimalCultureConverter : DefaultTypeConverter
    {
        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            return decimal.Parse(text, NumberStyles.Number, CultureInfo.CurrentCulture);
        }
    }
}
