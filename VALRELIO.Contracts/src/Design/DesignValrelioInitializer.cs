using System;
using System.Data.Entity;
using VALRELIO.Contracts.Helpers;
using VALRELIO.Contracts.Model;
using VALRELIO.Contracts.Resources;

namespace VALRELIO.Contracts.Design
{
    class DesignValrelioInitializer: DropCreateDatabaseIfModelChanges<ValrelioContext>
    {
        public override void InitializeDatabase(ValrelioContext context)
        {
            try
            {
                // Single-user mode with immediate rollback ends other sessions so the drop and
                // recreate can run; a database not yet there has none, and the base creates it.
                // ALTER DATABASE is not allowed inside a transaction, so no transaction is opened.
                // Any ']' in the name is doubled to keep the bracketed identifier valid.
                if (context.Database.Exists())
                {
                    context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "ALTER DATABASE [" + context.Database.Connection.Database.Replace("]", "]]") + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            base.InitializeDatabase(context);

            try
            {
                // Restores multi-user access once the base initializer has finished.
                context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, "ALTER DATABASE [" + context.Database.Connection.Database.Replace("]", "]]") + "] SET MULTI_USER WITH ROLLBACK IMMEDIATE");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        protected override void Seed(ValrelioContext context)
        {
            base.Seed(context);
        }
    }
}
