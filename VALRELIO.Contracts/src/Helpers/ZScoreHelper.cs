namespace VALRELIO.Contracts.Helpers
{
    public static class ZScoreHelper
    {
        /// <summary>
        /// (value - mean) / sd, or null when any input is null or sd is 0.
        /// </summary>
        public static double? GetZScore(decimal? value, decimal? mean, decimal? sd)
        {
            if (!value.HasValue || !mean.HasValue || !sd.HasValue || sd.Value == 0)
                return null;
            return (double)((value.Value - mean.Value) / sd.Value);
        }
    }
}
