/*
 * Converts Education values to and from CSV text for CsvHelper. NoSelection is written and read as
 * "?". Other members are written as their display text and read back by matching the text against
 * each member's display text.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using System;
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class EducationConverter : DefaultTypeConverter
    {
        public override string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            Education educationValue;
            // Parsing value.ToString() accepts a boxed Education or its member name; anything that
            // does not parse is written by the default conversion.
            if (Enum.TryParse(value.ToString(), out educationValue))
            {
                if (educationValue == Education.NoSelection)
                {
                    return base.ConvertToString("?", row, memberMapData);
                }

                return educationValue.GetDisplayAttribute();
            }

            return base.ConvertToString(value, row, memberMapData);
        }

        public override object ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (text.Equals("?"))
            {
                return Education.NoSelection;
            }

            // Members are tried in Enum.GetValues order, so if two share a display text, the first
            // one found wins.
            foreach (Education educationEnum in Enum.GetValues(typeof(Education)))
            {
                if (educationEnum.GetDisplayAttribute().Equals(text))
                {
                    return educationEnum;
                }
            }

            // Text matching no display text falls back to NoSelection rather than throwing.
            return Education.NoSelection;
        }
    }
}
