using CsvHelper.TypeConversion;
using System;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class EducationConverter : DefaultTypeConverter
    {
        /// <summary>
        /// NoSelection is written as "?" and other values as their display text, which
        /// ConvertFromString matches back.
        /// </summary>
        public override string ConvertToString(TypeConverterOptions options, object value)
        {
            Education educationValue;
            if (Enum.TryParse(value.ToString(), out educationValue))
            {
                if (educationValue == Education.NoSelection)
                {
                    return base.ConvertToString(options, "?");
                }

                return educationValue.GetDisplayAttribute();
            }

            return base.ConvertToString(options, value);
        }

        public override object ConvertFromString(TypeConverterOptions options, string text)
        {
            if (text.Equals("?"))
            {
                return Education.NoSelection;
            }

            // Display text must match exactly, and the first matching enum value wins. Unmatched
            // text gives NoSelection instead of throwing.
            foreach (Education educationEnum in Enum.GetValues(typeof(Education)))
            {
                if (educationEnum.GetDisplayAttribute().Equals(text))
                {
                    return educationEnum;
                }
            }

            return Education.NoSelection;
        }
    }
}
