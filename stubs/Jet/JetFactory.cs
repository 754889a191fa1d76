// Stand-in for the Microsoft Jet (Access) engine, which can't be had here. A small ADO.NET
// provider that hands every command on to SQLite (Mono.Data.Sqlite), after rewriting what SQLite
// can't read of the Jet SQL it is sent (see JetSql). The program finds it through the
// <DbProviderFactories> entry of its App.config.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Jet
{
    public sealed class JetFactory : DbProviderFactory
    {
        public static readonly JetFactory Instance = new JetFactory();

        public override DbConnection CreateConnection()
        {
            return new JetConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new JetCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new JetDataAdapter();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new DbConnectionStringBuilder();
        }
    }

    public sealed class JetDataAdapter : DbDataAdapter
    {
    }
}
