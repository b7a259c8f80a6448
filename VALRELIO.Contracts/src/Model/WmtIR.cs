/*
 * An empty class with no members or behaviour.
 */
namespace VALRELIO.Contracts.Model
{
    public class WmtIR
    {
    }
}
