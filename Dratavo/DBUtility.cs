/*
 * Reads a SQL Server table's column layout into a DataTable without fetching rows. It runs a
 * SELECT on a bracket-quoted name and opens the reader with schema-only and key-info behavior.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Dratavo
{
    public static class DBUtility
    {
        public static void LoadSchema(ref DataTable pSchema, string pTableName, SqlConnection pConn)
        {
            pSchema = new DataTable();

            // Each dot-separated part loses its outer brackets, has "]" doubled and is rewrapped,
            // so "dbo.Users" becomes "[dbo].[Users]" and a null name becomes "[]".
            string[] nameParts = (pTableName ?? string.Empty).Split('.');
            for (int i = 0; i < nameParts.Length; ++i)
                nameParts[i] = "[" + nameParts[i].Trim('[', ']').Replace("]", "]]") + "]";

            using SqlCommand cmd = pConn.CreateCommand();
            cmd.CommandText = "SELECT TOP 1 * FROM " + string.Join(".", nameParts) + " with(nolock)";

            using (var reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly | CommandBehavior.KeyInfo))
                pSchema.Load(reader);
        }
    }
}
