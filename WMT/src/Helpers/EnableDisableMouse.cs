/*
 * One static, writable flag, starting true and shared across the whole process.
 */
namespace WMT.Helpers
{
    public static class EnableDisableMouse
    {
        public static bool IsMouseEnabled = true;
    }
}
