/*
 * Counts the delay before the delayed subtest down from 30 minutes. Start resets TimeRemaining and
 * starts a one-second DispatcherTimer; each tick subtracts the interval, and at zero the tick
 * clamps the time, stops the timer and plays the countdown sound. Close stops the timer before
 * closing the view. Ticks run on the dispatcher thread, so updating the bound TimeRemaining from
 * them needs no marshalling.
 */
using System;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Interfaces;
using VALRELIO.Resources;

namespace VALRELIO.ViewModel
{
    /// <summary>
    /// Counts down the delay before the delayed subtest. It starts when the view loads and plays
    /// the countdown sound when it reaches zero.
    /// </summary>
    public class CountdownViewModel : ViewModelBase
    {
        private const int DelayMinutes = 30;

        /// <summary>
        /// Created together with the view model, but it only ticks between Start and Stop.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        public string Title
        {
            get
            {
                return ValrelioResources.CountdownWindowTitle;
            }
        }

        #region TimeRemaining property
        public const string TimeRemainingPropertyName = "TimeRemaining";

        private TimeSpan _timeRemaining;

        public TimeSpan TimeRemaining
        {
            get
            {
                return _timeRemaining;
            }

            set
            {
                Set(() => TimeRemaining, ref _timeRemaining, value);
            }
        }
        #endregion

        #region Commands
        private RelayCommand _startCommand;
        public RelayCommand StartCommand
        {
            get
            {
                return _startCommand ?? (_startCommand = new RelayCommand(
                    () =>
                    {
                        // Each Start resets to the full 30 minutes, so starting again restarts the
                        // count rather than resuming it.
                        TimeRemaining = TimeSpan.FromMinutes(DelayMinutes);
                        _timer.Start();
                    }));
            }
        }

        private RelayCommand _stopCommand;
        public RelayCommand StopCommand
        {
            get
            {
                return _stopCommand ?? (_stopCommand = new RelayCommand(
                    () =>
                    {
                        _timer.Stop();
                    }));
            }
        }

        private RelayCommand<ICloseable> _closeCommand;
        public RelayCommand<ICloseable> CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new RelayCommand<ICloseable>(
                    (v) =>
                    {
                        // Stopping first keeps the timer from ticking, and from sounding, after
                        // the window is gone.
                        StopCommand.Execute(null);
                        if (v != null) v.Close();
                    }));
            }
        }
        #endregion

        public CountdownViewModel()
        {
            _timer.Tick += (s, e) =>
            {
                // Time is counted in whole intervals, not read from a clock: 1,800 ticks of one
                // second bring 30 minutes to zero.
                TimeRemaining = TimeRemaining - _timer.Interval;
                // Using <= together with the clamp means the display never goes negative, and
                // stopping here plays the sound only once.
                if (TimeRemaining <= TimeSpan.Zero)
                {
                    TimeRemaining = TimeSpan.Zero;
                    StopCommand.Execute(null);
                    FeedbackSound.PlayCountdownDone();
                }
            };
        }
    }
}
