using CsvHelper.TypeConversion;
using System;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class GenderConverter : DefaultTypeConverter
    {
        /// <summary>
        /// NoSelection is written as "?" and other values as default text. value must not be null,
        /// because ToString is called on it.
        /// </summary>
        public override string ConvertToString(TypeConverterOptions options, object value)
        {
            Gender genderValue;
            if (Enum.TryParse(value.ToString(), out genderValue))
            {
                if (genderValue == Gender.NoSelection)
                {
                    return base.ConvertToString(options, "?");
                }
            }

            return base.ConvertToString(options, value);
        }

        /// <summary>
        /// "?" and any text that does not parse reads as NoSelection. Enum names match
        /// case-sensitively. text must not be null.
        /// </summary>
        public override object ConvertFromString(TypeConverterOptions options, string text)
        {
            if (text.Equals("?"))
            {
                return Gender.NoSelection;
            }

            Gender result;
            if (Enum.TryParse(text, out result))
            {
                return result;
            }

            return Gender.NoSelection;
        }
    }
}
