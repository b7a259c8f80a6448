namespace VALRELIO.Contracts.Helpers
{
    public static partial class ParseLanguageFile
    {
        /// <summary>
        /// For word files whose 20 lines hold only the 9 words: per question, the 1-based word
        /// positions of Target, Bizarre, Foil, TFoil, DFoil and DTFoil. The words of each line stand
        /// in multiple-choice order (the English set as seeded by SeedDB).
        /// </summary>
        private static int[][] GetDefaultIndices()
        {
            return new[]
            {
                new[] { 6, 7, 4, 2, 3, 9 },
                new[] { 5, 9, 4, 8, 6, 2 },
                new[] { 7, 5, 6, 2, 3, 9 },
                new[] { 3, 9, 2, 4, 8, 5 },
                new[] { 2, 5, 4, 7, 9, 6 },
                new[] { 5, 9, 2, 8, 3, 6 },
                new[] { 9, 7, 2, 8, 3, 5 },
                new[] { 4, 9, 2, 7, 3, 8 },
                new[] { 8, 5, 4, 3, 6, 9 },
                new[] { 3, 7, 2, 8, 4, 5 },
                new[] { 7, 3, 9, 2, 4, 5 },
                new[] { 6, 2, 3, 4, 9, 7 },
                new[] { 2, 6, 3, 4, 9, 7 },
                new[] { 9, 5, 2, 3, 6, 8 },
                new[] { 4, 9, 6, 5, 2, 3 },
                new[] { 6, 7, 3, 4, 5, 2 },
                new[] { 8, 4, 2, 9, 5, 7 },
                new[] { 2, 8, 5, 3, 7, 4 },
                new[] { 4, 8, 6, 3, 9, 2 },
                new[] { 9, 5, 2, 8, 7, 4 },
            };
        }
    }
}
