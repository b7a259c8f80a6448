// Stand-in for System.Data.SqlServerCe.SqlCeConnectionStringBuilder (SQL Server Compact 4.0):
// the connection string of the .sdf file, which here is an SQLite database.
using System.Data.Common;
using System.IO;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnectionStringBuilder : DbConnectionStringBuilder
    {
        private const string DataSourceKey = "Data Source";
        private const string DataDirectoryMacro = "|DataDirectory|";

        public SqlCeConnectionStringBuilder()
        {
        }

        public SqlCeConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string DataSource
        {
            get { return TryGetValue(DataSourceKey, out var value) ? (string)value : string.Empty; }
            set { this[DataSourceKey] = value; }
        }

        /// <summary>
        /// The connection string with |DataDirectory| expanded and the path's separators made those of this system.
        /// </summary>
        internal static string Expand(string connectionString)
        {
            var builder = new SqlCeConnectionStringBuilder(connectionString);
            var path = builder.DataSource;
            if (path.StartsWith(DataDirectoryMacro, StringComparison.OrdinalIgnoreCase))
            {
                var dataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory;
                path = Path.Combine(dataDirectory, path.Substring(DataDirectoryMacro.Length).TrimStart('\\', '/'));
            }
            builder.DataSource = path.Replace('\\', Path.DirectorySeparatorChar);
            return builder.ConnectionString;
        }
    }
}
