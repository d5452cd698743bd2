// Stand-in for SQL Server, which can't run here: the DbConnection that LINQ to SQL is handed in place
// of a SqlConnection. It runs the T-SQL that LINQ to SQL writes on PostgreSQL through Npgsql, rewriting
// where the two differ: [bracketed] names, SELECT TOP (n), and SCOPE_IDENTITY() after an INSERT.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

public class SqlServerConnection : DbConnection
{
    readonly NpgsqlConnection pg;

    public SqlServerConnection(string connectionString)
    {
        pg = new NpgsqlConnection(connectionString);
    }

    public override string ConnectionString { get => pg.ConnectionString; set => pg.ConnectionString = value; }
    public override string Database => pg.Database;
    public override string DataSource => pg.DataSource;
    /// <summary>
    /// A fixed version string, where SqlConnection reports the connected server's own version.
    /// </summary>
    public override string ServerVersion => "10.00";
    public override ConnectionState State => pg.State;
    public override void ChangeDatabase(string databaseName) => pg.ChangeDatabase(databaseName);
    public override void Open() => pg.Open();
    public override void Close() => pg.Close();
    protected override DbTransaction BeginDbTransaction(IsolationLevel level) => new Transaction { Owner = this, Pg = pg.BeginTransaction(level) };
    protected override DbCommand CreateDbCommand() => new Command { Connection = this, Pg = pg.CreateCommand() };

    class Transaction : DbTransaction
    {
        public DbConnection Owner;
        public NpgsqlTransaction Pg;
        public override IsolationLevel IsolationLevel => Pg.IsolationLevel;
        protected override DbConnection DbConnection => Owner;
        public override void Commit() => Pg.Commit();
        public override void Rollback() => Pg.Rollback();
    }

    class Command : DbCommand
    {
        public NpgsqlCommand Pg;
        DbTransaction transaction;
        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is stored but never passed to the Npgsql command, unlike SqlCommand, which
        /// applies it.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection => Pg.Parameters;
        protected override DbParameter CreateDbParameter() => Pg.CreateParameter();
        public override void Cancel() => Pg.Cancel();
        /// <summary>
        /// Does nothing here, where SqlCommand.Prepare prepares the command on the server.
        /// </summary>
        public override void Prepare() { }
        public override int ExecuteNonQuery() => Translated().ExecuteNonQuery();
        public override object ExecuteScalar() => Translated().ExecuteScalar();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Translated().ExecuteReader(behavior);

        protected override DbTransaction DbTransaction
        {
            get => transaction;
            set
            {
                transaction = value;
                Pg.Transaction = (value as Transaction)?.Pg;
            }
        }

        NpgsqlCommand Translated()
        {
            string sql = Regex.Replace(CommandText, @"\s+SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\) AS \[value\]", ";SELECT lastval()");
            sql = Regex.Replace(sql, @"^SELECT TOP \((\w+)\) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline);
            Pg.CommandText = Regex.Replace(sql, @"\[(\w+)\]", "$1");
            return Pg;
        }
    }
}
