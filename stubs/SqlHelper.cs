// Stand-in for the CMS host's data layer: runs the SQL it is given, unchanged, on a SQLite
// database named by the site's "umbracoDbDSN" connection string.
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using umbraco.DataLayer;

namespace umbraco.DataLayer
{
    /// <summary>
    /// Runs SQL with named parameters against the host's database.
    /// </summary>
    public interface ISqlHelper
    {
        IDataParameter CreateParameter(string name, object value);
        int ExecuteNonQuery(string commandText, params IDataParameter[] parameters);
        T ExecuteScalar<T>(string commandText, params IDataParameter[] parameters);
    }

    /// <summary>
    /// ISqlHelper over the ADO.NET provider that the connection string names.
    /// </summary>
    public class SqliteHelper : ISqlHelper
    {
        private readonly DbProviderFactory factory;
        private readonly string connectionString;

        public SqliteHelper(ConnectionStringSettings settings)
        {
            this.factory = DbProviderFactories.GetFactory(settings.ProviderName);
            this.connectionString = settings.ConnectionString;
            // A new database gets the tables this host keeps: prevalues and property values.
            this.ExecuteNonQuery("create table if not exists cmsDataTypePreValues (id integer primary key, datatypenodeid int, [value] ntext, sortorder int, alias nvarchar(255))");
            this.ExecuteNonQuery("create table if not exists cmsPropertyData (propertyid int primary key, [value] ntext)");
        }

        public IDataParameter CreateParameter(string name, object value)
        {
            var parameter = this.factory.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            return parameter;
        }

        public int ExecuteNonQuery(string commandText, params IDataParameter[] parameters)
        {
            return this.Run(commandText, parameters, command => command.ExecuteNonQuery());
        }

        public T ExecuteScalar<T>(string commandText, params IDataParameter[] parameters)
        {
            var result = this.Run(commandText, parameters, command => command.ExecuteScalar());
            return result == null || result is DBNull ? default(T) : (T)result;
        }

        private TResult Run<TResult>(string commandText, IDataParameter[] parameters, Func<DbCommand, TResult> run)
        {
            // Each command gets its own connection, closed when it has run.
            using (var connection = this.factory.CreateConnection())
            {
                connection.ConnectionString = this.connectionString;
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    command.Parameters.AddRange(parameters);
                    return run(command);
                }
            }
        }
    }
}

namespace umbraco.BusinessLogic
{
    /// <summary>
    /// The host application's shared services.
    /// </summary>
    public static class Application
    {
        private static ISqlHelper sqlHelper;

        public static ISqlHelper SqlHelper
        {
            get
            {
                if (sqlHelper == null)
                    sqlHelper = new SqliteHelper(ConfigurationManager.ConnectionStrings["umbracoDbDSN"]);

                return sqlHelper;
            }
        }
    }
}
