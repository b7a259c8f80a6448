/*
 * Implements IKeyHookManager with AllowKeys and TrapKeys, both of which throw
 * NotImplementedException instead of changing any key handling.
 */
#region

using VALRELIO.Contracts.Services;

#endregion

namespace VALRELIO.Design
{
    public class DesignKeyHookManager : IKeyHookManager
    {
        public void AllowKeys()
        {
            throw new System.NotImplementedException();
        }

        public void TrapKeys()
        {
            throw new System.NotImplementedException();
        }
    }
}
