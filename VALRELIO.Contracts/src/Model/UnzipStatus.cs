namespace VALRELIO.Contracts.Model
{
    /// <summary>
    /// Idle is 0, so a new status needs no assignment before the first unzip.
    /// </summary>
    public enum UnzipStatus
    {
        Idle,
        /// <summary>
        /// Unzipping files in case file is locked by user or being used by another process (sqlite otherwise throws I/O exception error).
        /// </summary>
        Unzipping,
        /// <summary>
        /// User canceled operation.
        /// </summary>
        Canceled,
        Done
    }
}
