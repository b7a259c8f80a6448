/*
 * Runs the list presentation by chaining storyboards, one per slide. When a slide's storyboard
 * completes, the next slide is loaded through the view model. A negative SelectedQIndex after
 * loading ends the chain, because by then the view model has finished the list and navigated on.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using WMT.ViewModel;
using R = WMT.Resources.Resources;

namespace WMT.View
{
    /// <summary>
    /// Times each slide: the prompt shows at once, the target from ShowTargetKeyTime, both hide at
    /// the Hide key times, then the next slide loads. Fast mode uses the Quick times.
    /// </summary>
    public partial class ListPresentationView
    {
        public ListPresentationView()
        {
            InitializeComponent();
            Loaded += (s, e) => ShowNext();
        }

        private void ShowNext()
        {
            var vm = DataContext as ListPresentationViewModel;
            // Stops the chain when there is no view model, or when a Completed event arrives after
            // the view has been unloaded.
            if (vm == null || !IsLoaded)
                return;

            vm.LoadNextCommand.Execute(null);
            // After the last slide, LoadNext puts the index back to -1 and sends the navigation
            // message, so no further storyboard is started.
            if (vm.SelectedQIndex < 0)
                return;

            var fast = vm.WmtService.FastMode;
            var hidden = fast ? R.QuickHiddenOpacity : R.HiddenOpacity;
            var storyboard = new Storyboard();
            // Discrete key frames jump straight to their value, so each image is either fully
            // shown or at the hidden opacity, with no fade between the two.
            storyboard.Children.Add(OpacityAnimation(PromptImage, new DiscreteDoubleKeyFrame(1, TimeSpan.Zero),
                new DiscreteDoubleKeyFrame(hidden, fast ? R.QuickHidePromptKeyTime : R.HidePromptKeyTime)));
            storyboard.Children.Add(OpacityAnimation(TargetImage, new DiscreteDoubleKeyFrame(hidden, TimeSpan.Zero),
                new DiscreteDoubleKeyFrame(1, fast ? R.QuickShowTargetKeyTime : R.ShowTargetKeyTime),
                new DiscreteDoubleKeyFrame(hidden, fast ? R.QuickHideTargetKeyTime : R.HideTargetKeyTime)));
            // Each slide gets a fresh storyboard, and its Completed event starts the next one, so
            // slides follow each other back to back without a timer.
            storyboard.Completed += (s, e) => ShowNext();
            storyboard.Begin(this);
        }

        /// <summary>
        /// Builds one Opacity track for element from the given key frames, to be run inside a
        /// storyboard that is begun on this view.
        /// </summary>
        private static DoubleAnimationUsingKeyFrames OpacityAnimation(UIElement element, params DoubleKeyFrame[] keyFrames)
        {
            var animation = new DoubleAnimationUsingKeyFrames();
            foreach (var keyFrame in keyFrames)
                animation.KeyFrames.Add(keyFrame);
            Storyboard.SetTarget(animation, element);
            Storyboard.SetTargetProperty(animation, new PropertyPath(OpacityProperty));
            return animation;
        }
    }
}
