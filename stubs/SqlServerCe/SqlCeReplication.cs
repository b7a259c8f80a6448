// Stand-in for System.Data.SqlServerCe.SqlCeReplication (SQL Server Compact 4.0): only the
// subscriber connection string, which it gives back with |DataDirectory| expanded. Nothing is replicated.
namespace System.Data.SqlServerCe
{
    public sealed class SqlCeReplication : IDisposable
    {
        private string _subscriberConnectionString;

        public string SubscriberConnectionString
        {
            get { return _subscriberConnectionString; }
            set { _subscriberConnectionString = SqlCeConnectionStringBuilder.Expand(value); }
        }

        public void Dispose()
        {
        }
    }
}
