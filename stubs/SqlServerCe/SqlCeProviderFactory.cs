// Stand-in for System.Data.SqlServerCe.SqlCeProviderFactory (SQL Server Compact 4.0): the ADO.NET
// provider "System.Data.SqlServerCe.4.0", whose connections are SQLite connections on the .sdf file.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeProviderFactory : DbProviderFactory, IServiceProvider
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        /// <summary>
        /// Unlike the Compact factory, this hooks every SQLite connection in the process, not only
        /// the ones made here.
        /// </summary>
        static SqlCeProviderFactory()
        {
            // A path in the connection string is resolved when the connection opens.
            SQLiteConnection.Changed += (sender, e) =>
            {
                var connection = sender as SQLiteConnection;
                if (e.EventType == SQLiteConnectionEventType.Opening && connection != null && connection.State == ConnectionState.Closed)
                {
                    connection.ConnectionString = SqlCeConnectionStringBuilder.Expand(connection.ConnectionString);
                }
            };
        }

        private SqlCeProviderFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            // Gives an SQLite connection, where the Compact factory gives an SqlCeConnection.
            return new SQLiteConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SQLiteCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SQLiteParameter();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new SqlCeConnectionStringBuilder();
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(DbProviderServices) ? SqlCeProviderServices.Instance : null;
        }
    }
}
