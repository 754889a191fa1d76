// Stand-in for a Jet (Access) command: the text is rewritten by JetSql and run by SQLite.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetCommand : DbCommand
    {
        private readonly SqliteCommand fInner = new SqliteCommand();
        private JetConnection fConnection;

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get { return fInner.CommandTimeout; }
            set { fInner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return fInner.CommandType; }
            set { fInner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return fInner.UpdatedRowSource; }
            set { fInner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return fConnection; }
            set
            {
                fConnection = (JetConnection)value;
                fInner.Connection = fConnection == null ? null : fConnection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return fInner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return fInner.Transaction; }
            set { fInner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            fInner.Cancel();
        }

        /// <summary>
        /// This is empty here. CommandText is rewritten by JetSql and handed to SQLite only when an
        /// Execute method runs.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return fInner.CreateParameter();
        }

        private SqliteCommand preparar()
        {
            fInner.CommandText = JetSql.Traduzir(CommandText, fInner.Connection);
            return fInner;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return preparar().ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            return preparar().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return preparar().ExecuteScalar();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                fInner.Dispose();
            base.Dispose(disposing);
        }
    }
}
