using CsvHelper.TypeConversion;

namespace VALRELIO.Contracts.Helpers
{
    public class NullToQuestionMarkConverter : DefaultTypeConverter
    {
        /// <summary>
        /// Null is written as "?". Reading is left to the default converter.
        /// </summary>
        public override string ConvertToString(TypeConverterOptions options, object value)
        {
            if (value == null)
            {
                return base.ConvertToString(options, "?");
            }

            return base.ConvertToString(options, value);
        }
    }
}
