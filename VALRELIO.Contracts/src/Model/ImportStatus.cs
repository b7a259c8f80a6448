/*
 * Import progress states: idle, importing, canceled, or done.
 */
namespace VALRELIO.Contracts.Model
{
    public enum ImportStatus
    {
        Idle,
        Importing,
        Canceled,
        Done
    }
}
