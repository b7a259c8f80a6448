namespace VALRELIO.Helpers
{
    /// <summary>
    /// Texts of the NotificationMessages the program sends.
    /// </summary>
    public static class Notifications
    {
        /// <summary>
        /// Sent when the test view empties its plug-in host.
        /// </summary>
        public const string CleanupNotification = "Cleanup";
    }
}
