/*
 * A DbConfiguration subclass whose constructor adds no settings, so Entity Framework's own
 * defaults stay in place; it also holds a static log4net logger named for the class.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Interception;
using System.Reflection;
using System.Resources;
using VALRELIO.Contracts.Resources;
using log4net;

namespace VALRELIO.Contracts.Helpers
{
    public class EFConfiguration : DbConfiguration
    {
        public EFConfiguration()
        {
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
