/*
 * Two Entity Framework initializers for ValrelioContext. CreateAlways drops and rebuilds the
 * database on every initialization. CreateIfNotExists builds it only when it is absent, and logs
 * and then rethrows any failure. Both seed the same way: they run the base Seed and then construct
 * SeedDB with the context.
 */
using System;
using System.Data.Entity;
using VALRELIO.Contracts.Model;
using System.Reflection;
using log4net;

namespace VALRELIO.Contracts.Helpers

{
    public class CreateAlways : DropCreateDatabaseAlways<ValrelioContext>
    {
        public override void InitializeDatabase(ValrelioContext context)
        {
            base.InitializeDatabase(context);
        }

        protected override void Seed(ValrelioContext context)
        {
            base.Seed(context);
            // The SeedDB instance is not kept; only its constructor runs.
            new SeedDB(context);
        }
    }

    public class CreateIfNotExists : CreateDatabaseIfNotExists<ValrelioContext>
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public override void InitializeDatabase(ValrelioContext context)
        {
            try
            {
                base.InitializeDatabase(context);
            }
            catch (Exception ex)
            {
                Log.Error("Error", ex);
                throw;
            }
        }

        protected override void Seed(ValrelioContext context)
        {
            base.Seed(context);
            new SeedDB(context);
        }
    }
}
