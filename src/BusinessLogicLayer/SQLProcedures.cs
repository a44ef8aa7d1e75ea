using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public class SQLProcedures
{
    /// <summary>
    /// Calls the stored procedure with one parameter per non-null name ('@' + name), typed by 'V'
    /// (varchar) or 'I' (int), and returns its first result set; an empty table where there is none.
    /// </summary>
    public static DataTable SelectProcedureArr(string procName, string[] names, string[] types, string[] values)
    {
        DataTable table = new DataTable();
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        using (SqlCommand command = new SqlCommand(procName, con))
        {
            command.CommandType = CommandType.StoredProcedure;
            command.CommandTimeout = 0;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == null) continue;
                if (types[i] == "I")
                    command.Parameters.Add("@" + names[i], SqlDbType.Int).Value = values[i] == null ? (object)DBNull.Value : int.Parse(values[i]);
                else
                    command.Parameters.Add("@" + names[i], SqlDbType.VarChar).Value = (object)values[i] ?? DBNull.Value;
            }
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                adapter.Fill(table);
        }
        return table;
    }
}
