/*
 * Runs DBUtility.LoadSchema over SqlClient against the in-memory TdsServer and checks column
 * names, types, nullability, length and key, plus the error for an unknown table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dratavo;
using SqlServer;
using Xunit;

namespace Dratavo.Tests
{
    public class DBUtilityTests
    {
        [Fact]
        public void LoadSchemaReadsColumnsAndKey()
        {
            using (var server = new TdsServer())
            using (var conn = new SqlConnection("Data Source=127.0.0.1," + server.Port + ";User ID=test;Password=test;Encrypt=false"))
            {
                conn.Open();
                var create = conn.CreateCommand();
                // The table-level constraint makes Id and Site the key, in that order, which is
                // the order dt.PrimaryKey is expected to keep.
                create.CommandText = "CREATE TABLE dbo.Users (Id int NOT NULL, Site smallint NOT NULL, Name varchar(50) NULL, Balance decimal(10,2) NULL, Born date NULL, CONSTRAINT PK_Users PRIMARY KEY (Id, Site))";
                create.ExecuteNonQuery();

                DataTable dt = null;
                // dt starts as null and is filled through the ref parameter.
                DBUtility.LoadSchema(ref dt, "dbo.Users", conn);
                var columns = dt.Columns.Cast<DataColumn>().ToArray();
                Assert.Equal(new[] { "Id", "Site", "Name", "Balance", "Born" }, columns.Select(c => c.ColumnName));
                Assert.Equal(new[] { typeof(int), typeof(short), typeof(string), typeof(decimal), typeof(DateTime) }, columns.Select(c => c.DataType));
                Assert.Equal(new[] { false, false, true, true, true }, columns.Select(c => c.AllowDBNull));
                Assert.Equal(50, dt.Columns["Name"].MaxLength);
                Assert.Equal(new[] { dt.Columns["Id"], dt.Columns["Site"] }, dt.PrimaryKey);

                // 208 is the error number the stub server sends when the table is not among those
                // it holds in memory.
                Assert.Equal(208, Assert.Throws<SqlException>(() => DBUtility.LoadSchema(ref dt, "dbo.Missing", conn)).Number);
            }
        }
    }
}
