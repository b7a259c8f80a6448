namespace System.Data.SqlServerCe { }
