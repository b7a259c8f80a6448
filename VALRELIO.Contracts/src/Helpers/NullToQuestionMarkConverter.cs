/*
 * Writes a null CSV field as "?"; non-null values are written, and all fields are read, by
 * CsvHelper's default conversion.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace VALRELIO.Contracts.Helpers
{
    public class NullToQuestionMarkConverter : DefaultTypeConverter
    {
        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value == null)
            {
                return base.ConvertToString("?", row, memberMapData);
            }

            return base.ConvertToString(value, row, memberMapData);
        }
    }
}
