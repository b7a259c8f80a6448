// Stand-in for the Entity Framework 6 provider of SQL Server Compact 4.0 (SqlCeProviderServices):
// queries and updates are handed on to System.Data.SQLite.EF6; the database itself (a file) is made here.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Linq;
using System.Text;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderServices : DbProviderServices
    {
        public static readonly SqlCeProviderServices Instance = new SqlCeProviderServices();

        private static readonly DbProviderServices SQLiteServices =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        private SqlCeProviderServices()
        {
            // SQLite's connections name no provider factory of their own: EF is told it is this one.
            AddDependencyResolver(new SingletonDependencyResolver<IDbProviderFactoryResolver>(new FactoryResolver()));
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return SQLiteServices.GetProviderManifestToken(connection);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return SQLiteServices.GetProviderManifest(manifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return SQLiteServices.CreateCommandDefinition(providerManifest, commandTree);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(FilePath(connection));
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            // Unlike the Compact provider, this first clears every pooled SQLite connection in the
            // process so that none holds the file while it is deleted.
            SQLiteConnection.ClearAllPools();
            File.Delete(FilePath(connection));
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            using (var sqlite = new SQLiteConnection(SqlCeConnectionStringBuilder.Expand(connection.ConnectionString)))
            using (var command = sqlite.CreateCommand())
            {
                sqlite.Open();
                // The manifest token is ignored and the file gets SQLite DDL built below, so it
                // has tables only, with no indexes.
                command.CommandText = DbCreateDatabaseScript(null, storeItemCollection);
                if (commandTimeout.HasValue)
                {
                    command.CommandTimeout = commandTimeout.Value;
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// One CREATE TABLE for each entity set: columns with their store types and nullability,
        /// the key (a single identity key as INTEGER PRIMARY KEY AUTOINCREMENT) and the foreign keys.
        /// </summary>
        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            var containers = storeItemCollection.GetItems<EntityContainer>();
            // Only associations with exactly one referential constraint produce foreign keys,
            // grouped by the entity set at the dependent end; any other association adds no
            // constraint.
            var foreignKeys = containers.SelectMany(c => c.BaseEntitySets.OfType<AssociationSet>())
                .Where(a => a.ElementType.ReferentialConstraints.Count == 1)
                .ToLookup(a => a.AssociationSetEnds[a.ElementType.ReferentialConstraints[0].ToRole.Name].EntitySet);
            var script = new StringBuilder();

            foreach (var set in containers.SelectMany(c => c.BaseEntitySets.OfType<EntitySet>()))
            {
                var keys = set.ElementType.KeyMembers;
                // Only a single key column marked Identity becomes INTEGER PRIMARY KEY
                // AUTOINCREMENT, whatever its store type; composite keys get a plain PRIMARY KEY
                // with no generated values.
                var identity = keys.Count == 1 && ((EdmProperty)keys[0]).StoreGeneratedPattern == StoreGeneratedPattern.Identity;
                var lines = new List<string>();

                foreach (var property in set.ElementType.Properties)
                {
                    lines.Add(identity && property == keys[0]
                        ? Quote(property.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                        : Quote(property.Name) + " " + property.TypeUsage.EdmType.Name + (property.Nullable ? " NULL" : " NOT NULL"));
                }
                if (!identity)
                {
                    lines.Add("PRIMARY KEY (" + Columns(keys) + ")");
                }
                foreach (var association in foreignKeys[set])
                {
                    var constraint = association.ElementType.ReferentialConstraints[0];
                    lines.Add("FOREIGN KEY (" + Columns(constraint.ToProperties) + ") REFERENCES "
                        + Quote(TableName(association.AssociationSetEnds[constraint.FromRole.Name].EntitySet))
                        + " (" + Columns(constraint.FromProperties) + ")"
                        + (constraint.FromRole.DeleteBehavior == OperationAction.Cascade ? " ON DELETE CASCADE" : string.Empty));
                }
                script.Append("CREATE TABLE ").Append(Quote(TableName(set))).Append(" (")
                    .Append(string.Join(", ", lines)).AppendLine(");");
            }
            return script.ToString();
        }

        private static string FilePath(DbConnection connection)
        {
            return new SqlCeConnectionStringBuilder(SqlCeConnectionStringBuilder.Expand(connection.ConnectionString)).DataSource;
        }

        private static string TableName(EntitySet set)
        {
            return set.Table ?? set.Name;
        }

        private static string Columns(IEnumerable<EdmMember> members)
        {
            return string.Join(", ", members.Select(m => Quote(m.Name)));
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private sealed class FactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SqlCeProviderFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
