using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;

namespace DevExpress.EasyTest.Framework {
    /// <summary>
    /// A database a test restores from its backup copy or drops. A file database is the file its
    /// connection string names as the data source.
    /// </summary>
    public abstract class TestDatabase {
        string dbName;
        string backupFileName;
        [XmlAttribute]
        public string DBName {
            get { return dbName; }
            set { dbName = value; }
        }
        [XmlAttribute]
        public string BackupFileName {
            get { return backupFileName; }
            set { backupFileName = value; }
        }
        protected TestDatabase() {
        }
        protected TestDatabase(string dbName, string backupFileName) {
            this.dbName = dbName;
            this.backupFileName = backupFileName;
        }
        public abstract string GetConnectionString();
        public virtual DatabaseUtils CreateDatabaseUtils() {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = GetConnectionString();
            return new FileDatabaseUtils((string)builder["Data Source"], BackupFileName);
        }
    }
    public abstract class DatabaseUtils {
        public abstract void Restore();
        public abstract void Drop();
    }
    /// <summary>
    /// Restores a file database by copying its backup over it, and drops it by deleting it.
    /// </summary>
    public class FileDatabaseUtils : DatabaseUtils {
        string fileName;
        string backupFileName;
        public FileDatabaseUtils(string fileName, string backupFileName) {
            this.fileName = fileName;
            this.backupFileName = backupFileName;
        }
        public override void Restore() {
            File.Copy(backupFileName, fileName, true);
        }
        public override void Drop() {
            if(File.Exists(fileName)) {
                File.Delete(fileName);
            }
        }
    }
    public class TestOutlookDataFile : TestDatabase {
        string dataFileLocation;
        [XmlAttribute]
        public string DataFileLocation {
            get { return dataFileLocation; }
            set { dataFileLocation = value; }
        }
        public override string GetConnectionString() {
            return "Data Source=" + DataFileLocation;
        }
    }
    public class TestMSSQLDatabase : TestDatabase {
        string server;
        [XmlAttribute]
        public string Server {
            get { return server; }
            set { server = value; }
        }
        public override string GetConnectionString() {
            return "Data Source=" + Server + ";Initial Catalog=master;Integrated Security=SSPI";
        }
        public override DatabaseUtils CreateDatabaseUtils() {
            return new MSSQLDatabaseUtils(GetConnectionString(), DBName, BackupFileName);
        }
    }
    /// <summary>
    /// Restores and drops a SQL Server database through SQL, the names passed as parameters.
    /// </summary>
    public class MSSQLDatabaseUtils : DatabaseUtils {
        string connectionString;
        string dbName;
        string backupFileName;
        public MSSQLDatabaseUtils(string connectionString, string dbName, string backupFileName) {
            this.connectionString = connectionString;
            this.dbName = dbName;
            this.backupFileName = backupFileName;
        }
        void Execute(string sql) {
            using(SqlConnection connection = new SqlConnection(connectionString)) {
                connection.Open();
                SqlCommand command = new SqlCommand(sql, connection);
                command.Parameters.AddWithValue("@dbName", dbName);
                command.Parameters.AddWithValue("@backupFileName", (object)backupFileName ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }
        public override void Restore() {
            Execute("RESTORE DATABASE @dbName FROM DISK = @backupFileName WITH REPLACE");
        }
        public override void Drop() {
            Execute("IF DB_ID(@dbName) IS NOT NULL BEGIN DECLARE @sql nvarchar(max) = N'DROP DATABASE ' + QUOTENAME(@dbName); EXEC(@sql) END");
        }
    }
    [Serializable]
    public class TestLogin {
    }
}
