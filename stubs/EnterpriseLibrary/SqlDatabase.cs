// Stands in for Enterprise Library's Database and SqlDatabase, on MariaDB through
// MySqlConnector instead of SQL Server: only the members that DataAccess calls.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string connectionString;

        protected Database(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new MySqlCommand(storedProcedureName, new MySqlConnection(connectionString)) { CommandType = CommandType.StoredProcedure };
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            new MySqlDataAdapter((MySqlCommand)command).Fill(dataSet);
            return dataSet;
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString) : base(connectionString)
        {
        }

        public void AddParameter(DbCommand command, string name, SqlDbType dbType, ParameterDirection direction,
            string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            // Ignores dbType, sourceColumn and sourceVersion, which Enterprise Library sets on the
            // parameter; here the type is inferred from the value.
            command.Parameters.Add(new MySqlParameter(name, value) { Direction = direction });
        }
    }
}
