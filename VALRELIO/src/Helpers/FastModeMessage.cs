namespace VALRELIO.Helpers
{
    /// <summary>
    /// Asks for the test to be given in fast mode (no full screen, shortened screens).
    /// </summary>
    public class FastModeMessage
    {
    }
}
