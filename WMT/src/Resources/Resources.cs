/*
 * Animation key times and opacities for the views, in a quick set and a normal set. Each list
 * duration is twice the single-word time: 0.05 s gives 0.1 s and 3 s gives 6 s. In the normal set
 * the target shows at 3 s, and prompt and target hide at 6 s.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
namespace WMT.Resources
{
    public static class Resources
    {
        private static double QuickSingleWordDisplayTime = 0.05;
        /// <summary>
        /// Static fields initialize in text order, so the word time must stay above this line or it
        /// would read as 0.
        /// </summary>
        private static KeyTime QuickListDisplayDuration = TimeSpan.FromSeconds(QuickSingleWordDisplayTime * 2);
        public static KeyTime QuickFeedbackColourTime = TimeSpan.FromSeconds(0.05);
        public static KeyTime QuickHidePromptKeyTime = QuickListDisplayDuration;
        public static KeyTime QuickShowTargetKeyTime = TimeSpan.FromSeconds(QuickSingleWordDisplayTime);
        public static KeyTime QuickHideTargetKeyTime = QuickListDisplayDuration;
        private static double SingleWordDisplayTime = 3;
        private static KeyTime ListDisplayDuration = TimeSpan.FromSeconds(SingleWordDisplayTime * 2);
        public static KeyTime FeedbackColourTime = TimeSpan.FromSeconds(0.5);
        public static KeyTime HidePromptKeyTime = ListDisplayDuration;
        public static KeyTime ShowTargetKeyTime = TimeSpan.FromSeconds(SingleWordDisplayTime);
        public static KeyTime HideTargetKeyTime = ListDisplayDuration;
        public static double HiddenOpacity = 0;
        public static double QuickHiddenOpacity = 0.3;
    }
}
