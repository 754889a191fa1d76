// Stand-in for a Jet (Access) connection: opens the file named by "Data Source" as a SQLite
// database.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetConnection : DbConnection
    {
        private string fConnectionString = "";
        internal readonly SqliteConnection Inner = new SqliteConnection();

        public override string ConnectionString
        {
            get { return fConnectionString; }
            set
            {
                fConnectionString = value ?? "";
                DbConnectionStringBuilder jet = new DbConnectionStringBuilder { ConnectionString = fConnectionString };
                object arquivo;
                // Only Data Source is kept. Any other key of the Jet string, such as Provider or a
                // database password, is dropped, while Jet would use them.
                Inner.ConnectionString = jet.TryGetValue("Data Source", out arquivo) ? "Data Source=" + arquivo : "";
            }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        public override DataTable GetSchema(string collectionName)
        {
            return Inner.GetSchema(collectionName);
        }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            return Inner.GetSchema(collectionName, restrictionValues);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new JetCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
