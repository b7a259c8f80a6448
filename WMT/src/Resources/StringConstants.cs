/*
 * Fixed display text for the paired associates, free recall and long delayed free recall views,
 * held as compile-time constants. Because they are const, their values are copied into each
 * assembly that uses them when it compiles, so any change needs those assemblies rebuilt. This
 * class is separate from the StringConstants in the contracts namespace that the design models use
 * for image paths.
 */
namespace WMT.Resources
{
    public class StringConstants
    {
        // PA view constant strings.
        public const string PATitle = "Paired Associates Recall";
        public const string PATestPrompt = "Say this word:";
        public const string PATestTarget = "Correct Response:";
        public const string PATestActualResponse = "Actual Response:";
        public const string PATestCorrect = "Correct";
        public const string PATestIncorrect = "Incorrect";
        public const string PATestPrevious = "Previous";
        public const string PATestNext = "Next";
        // FR view constant strings.
        public const string FRInstructionsTitle = "Free Recall Instructions";
        public const string FRTitle = "Free Recall";
        public const string FRIntrusionsText = "Enter a word:";
        public const string FRInstrusionsInstructions = "Click on a word to add it, and right click on it to remove it";
        // Long Delay FR view constant strings.
        public const string LDFRInstructionsTitle = "Long Delayed Free Recall Instructions";
        public const string LDFRTitle = "Long Delayed Free Recall";
        // Result View Constants.
        private const string LineBreak = "\r\n\r\n";
    }
}
