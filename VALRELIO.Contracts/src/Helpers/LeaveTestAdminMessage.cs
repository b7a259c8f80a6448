/*
 * Message carrying a WmtResult, which the constructor sets once and which is read-only afterwards.
 */
using VALRELIO.Contracts.Model;

namespace VALRELIO.Contracts.Helpers
{
    public class LeaveTestAdminMessage
    {
        public LeaveTestAdminMessage(WmtResult wmtResult)
        {
            WmtResult = wmtResult;
        }

        public WmtResult WmtResult { get; private set; }
    }
}
