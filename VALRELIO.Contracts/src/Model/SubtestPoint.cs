/*
 * A subtest label paired with a double value; the label-only and empty constructors leave Value at
 * 0.
 */
namespace VALRELIO.Contracts.Model
{
    public class SubtestPoint
    {
        public string Subtest { get; set; }
        public double Value { get; set; }

        public SubtestPoint(string subtest, double value)
            : this(subtest)
        {
            Value = value;
        }
        public SubtestPoint(string subtest)
        {
            Subtest = subtest;
        }

        public SubtestPoint()
        {
        }
    }
}
