/*
 * Contract with two calls, TrapKeys and AllowKeys.
 */
namespace VALRELIO.Contracts.Services
{
    public interface IKeyHookManager
    {
        void TrapKeys();
        void AllowKeys();
    }
}
