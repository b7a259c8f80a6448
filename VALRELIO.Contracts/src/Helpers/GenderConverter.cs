/*
 * Converts Gender values to and from CSV text for CsvHelper. NoSelection is written and read as
 * "?", and other values use the default conversion.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class GenderConverter : DefaultTypeConverter
    {
        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            Gender genderValue;
            if (Enum.TryParse(value.ToString(), out genderValue))
            {
                if (genderValue == Gender.NoSelection)
                {
                    return base.ConvertToString("?", row, memberMapData);
                }
            }

            return base.ConvertToString(value, row, memberMapData);
        }

        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (text.Equals("?"))
            {
                return Gender.NoSelection;
            }

            Gender result;
            // Enum.TryParse also accepts numeric text, so "1" yields whatever value it names. Text
            // that fails to parse becomes NoSelection instead of throwing.
            if (Enum.TryParse(text, out result))
            {
                return result;
            }

            return Gender.NoSelection;
        }
    }
}
