/*
 * Carries no data; receivers recognize it only by its type.
 */
namespace WMT.Helpers
{
    public class CancelAbortMessage
    {
        public CancelAbortMessage()
        {
        }
    }
}
