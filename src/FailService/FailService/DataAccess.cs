using System;

using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Configuration;

namespace WalkingService
{
    /// <summary>
    /// Each command build replaces sqlDatabase with a new SqlDatabase from the configured
    /// connection string, so the field always belongs to the latest command.
    /// </summary>
    public class DataAccess
    {
        //Create SqlDatabase object
        private SqlDatabase sqlDatabase;

        #region AvailProcess
        /// <summary>
        /// The ref argument receives the command that was built, but the using block disposes it
        /// before this method returns.
        /// </summary>
        public DataSet GetDataSet(string storeProcedureName, ref DbCommand dbCommand, params Object[] nameTypeValue)
        {
            using (dbCommand = this.GetStoreProcCommand(storeProcedureName, nameTypeValue))
            {
                try
                {
                    return this.sqlDatabase.ExecuteDataSet(dbCommand);
                }
                catch (Exception ex) { throw ex; }
                finally
                {
                    // The connection is closed and disposed only if it is still open when
                    // execution ends.
                    if (dbCommand.Connection.State == ConnectionState.Open)
                    {
                        dbCommand.Connection.Close();
                        dbCommand.Connection.Dispose();
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Generic method to get the database Store Procedure Command
        /// </summary>
        /// <param name="storedProcedureName">Store Procedure Name</param>
        /// <param name="nameTypeValue">Name Type Value Array</param>
        /// <returns>Database Command</returns>
        private DbCommand GetStoreProcCommand(string storedProcedureName, Object[] nameTypeValue)
        {
            //Create the database object
            this.sqlDatabase = new SqlDatabase(this.GetConnectionString());
            DbCommand dbCommand = this.sqlDatabase.GetStoredProcCommand(storedProcedureName);
            // A timeout of zero makes the command wait without limit, so long procedures are never
            // cut off.
            dbCommand.CommandTimeout = 0;
            this.BuildSqlParameterArray(this.sqlDatabase, ref dbCommand, nameTypeValue);

            return dbCommand;
        }

        /// <summary>
        /// Generic function to add the sql paramater to the command
        /// </summary>
        /// <param name="sqlDatabase">Sql Database Object</param>
        /// <param name="dbCommand">Database Command Object</param>
        /// <param name="nameTypeValue">Name Type Value Array</param>
        private void BuildSqlParameterArray(SqlDatabase sqlDatabase, ref DbCommand dbCommand, params Object[] nameTypeValue)
        {
            // Each parameter takes four consecutive entries: name, SqlDbType, value, direction.
            // For example, 168 entries give 42 parameters. Entries beyond a multiple of four are
            // ignored, and an empty array adds none.
            int paramCount = nameTypeValue.Length / 4;
            int k = 0;
            int i = 0;

            //Repeate through the paramater array
            //Increment the array index by 4, to get the name, type, value and direction of the sql parameter
            while (k < paramCount)
            {
                string paramName = (string)nameTypeValue[i];
                SqlDbType paramType = (SqlDbType)nameTypeValue[i + 1];
                // The direction is at offset 3, while the value at offset 2 is passed last to
                // AddParameter.
                ParameterDirection paramDirection = (ParameterDirection)nameTypeValue[i + 3];
                sqlDatabase.AddParameter(
                                         dbCommand,
                                         paramName,
                                         paramType,
                                         paramDirection,
                                         String.Empty,
                                         DataRowVersion.Default,
                                         nameTypeValue[i + 2]);

                //Increment the index
                k++;

                //Assign the next index of the parameter, next paramater name start at the 5th index
                i = i + 4;
            }
        }

        private string GetConnectionString()
        {
            return ConfigurationManager.ConnectionStrings["godrejcpmsConnectionString"].ConnectionString;
        }
    }
}
