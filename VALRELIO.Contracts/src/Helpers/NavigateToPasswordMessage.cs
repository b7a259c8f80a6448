/*
 * An empty class with no fields or methods, so an instance carries nothing beyond its type.
 */
namespace VALRELIO.Contracts.Helpers
{
    public class NavigateToPasswordMessage
    {
    }
}
