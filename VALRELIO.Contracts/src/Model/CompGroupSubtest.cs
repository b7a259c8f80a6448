namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// The norm of one subtest in a comparison group: mean and SD in percent, null when absent.
    /// </summary>
    public class CompGroupSubtest
    {
        public int Id { get; set; }
        public WmtSubtestNames Subtest { get; set; }
        public decimal? Score { get; set; }
        public decimal? StdDev { get; set; }
    }
}
