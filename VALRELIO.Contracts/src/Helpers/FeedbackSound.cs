/*
 * Plays sound resources through SoundPlayer: right and wrong answer cues chosen by colour, plus
 * abort, countdown-finished and wrong-password cues. Each call opens the resource stream, builds a
 * new player on it and starts playback, and both are disposed when the using block ends.
 */
using System.Media;
using System.Windows.Media;
using VALRELIO.Contracts.Properties;

namespace VALRELIO.Contracts.Helpers
{
    public static class FeedbackSound
    {
        private static void PlayWrong()
        {
            using (var stream = Properties.Resources.Wrong)
            using (SoundPlayer player = new SoundPlayer(stream))
            {
                player.Play();
            }
        }
        private static void PlayRight()
        {
            using (var stream = Properties.Resources.Right)
            using (SoundPlayer player = new SoundPlayer(stream))
            {
                player.Play();
            }
        }
        public static void PlaySound(Color color)
        {
            // Only exact matches with Colors.Lime and Colors.Red make a sound; any other colour,
            // even Lime with a different alpha, is silent.
            if (color == Colors.Lime)
            {
                PlayRight();
            }
            else if (color == Colors.Red)
            {
                PlayWrong();
            }
        }
        public static void PlayAbort()
        {
            using (var stream = Properties.Resources.Abort)
            using (SoundPlayer player = new SoundPlayer(stream))
            {
                player.Play();
            }
        }
        public static void PlayCountdownDone()
        {
            using (var stream = Properties.Resources.CountdownDone)
            using (SoundPlayer player = new SoundPlayer(stream))
            {
                player.Play();
            }
        }
        public static void PlayWrongPassword()
        {
            using (var stream = Properties.Resources.WrongPassword)
            using (SoundPlayer player = new SoundPlayer(stream))
            {
                player.Play();
            }
        }
    }
}
