/*
 * Entity Framework context over the connection string named SqlCEConnString, exposing one set per
 * stored model type. Each construction registers CreateIfNotExists as the initializer, which runs
 * at the first database use. The model also drops cascading deletes for one-to-many relations.
 */
using System;
using System.Data.Entity;
using log4net;
using VALRELIO.Contracts.Model;
using System.Reflection;

namespace VALRELIO.Contracts.Helpers

{
    public class ValrelioContext : DbContext
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ValrelioContext() : base("name=SqlCEConnString")
        {
            try
            {
                // A failure registering the initializer is logged and swallowed, so the context is
                // still built.
                Database.SetInitializer(new CreateIfNotExists());
            }
            catch (Exception ex)
            {
                Log.Error("Error", ex);
            }
        }

        public DbSet<Patient> Patients { get; set; }
        public DbSet<DummyName> DummyNames { get; set; }
        public DbSet<WmtDummyName> WmtDummyNames { get; set; }
        public DbSet<WmtQ> WmtQs { get; set; }
        public DbSet<WmtResult> WmtResults { get; set; }
        public DbSet<WmtResponse> WmtResponses { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<Diagnosis> Diagnoses { get; set; }
        public DbSet<Language> Languages { get; set; }
        public DbSet<WmtLanguage> WmtLanguages { get; set; }
        public DbSet<CompGroup> CompGroups { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<DBVersion> DBVersions { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without cascade delete, the database rejects removing a principal row that still has
            // dependents instead of deleting them.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.OneToManyCascadeDeleteConvention>();
        }
    }
}
