using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;

namespace BusinessLogicLayer { }

/// <summary>
/// The pages' way to the database: the table, field and where parts they pass are given SQL and are
/// joined as they stand; what this class adds of its own takes its values as parameters.
/// </summary>
public class DBEngine
{
    string connectionString;

    // An empty string means the DBConnectionDefault setting.
    public DBEngine(string connectionString)
    {
        this.connectionString = string.IsNullOrEmpty(connectionString) ? ConfigurationManager.AppSettings["DBConnectionDefault"] : connectionString;
    }

    DataTable Fill(SqlCommand command)
    {
        DataTable table = new DataTable();
        using (SqlConnection con = new SqlConnection(connectionString))
        {
            command.Connection = con;
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                adapter.Fill(table);
        }
        return table;
    }

    int Execute(string sql)
    {
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlCommand command = new SqlCommand(sql, con))
        {
            con.Open();
            return command.ExecuteNonQuery();
        }
    }

    public DataTable GetDataTable(string sql)
    {
        return Fill(new SqlCommand(sql));
    }

    public DataTable GetDataTable(string table, string fields, string where)
    {
        return GetDataTable(table, fields, where, null);
    }

    // A null or empty where means no WHERE; likewise for orderBy.
    public DataTable GetDataTable(string table, string fields, string where, string orderBy)
    {
        string sql = "select " + fields + " from " + table;
        if (!string.IsNullOrEmpty(where)) sql += " where " + where;
        if (!string.IsNullOrEmpty(orderBy)) sql += " order by " + orderBy;
        return GetDataTable(sql);
    }

    public string[,] GetFieldValue(string table, string fields, string where, int count)
    {
        return GetFieldValue(table, fields, where, count, null);
    }

    /// <summary>The rows as text, count columns each; where no row matches, [0,0] holds "n".</summary>
    public string[,] GetFieldValue(string table, string fields, string where, int count, string orderBy)
    {
        DataTable dt = GetDataTable(table, fields, where, orderBy);
        if (dt.Rows.Count == 0)
        {
            string[,] none = new string[1, count];
            none[0, 0] = "n";
            return none;
        }
        string[,] values = new string[dt.Rows.Count, count];
        for (int i = 0; i < dt.Rows.Count; i++)
            for (int j = 0; j < count && j < dt.Columns.Count; j++)
                values[i, j] = dt.Rows[i][j].ToString();
        return values;
    }

    public int SetFieldValue(string table, string setClause, string where)
    {
        return Execute("update " + table + " set " + setClause + " where " + where);
    }

    public int DeleteValue(string table, string where)
    {
        return Execute("delete from " + table + " where " + where);
    }

    public int InsertDataFromAnotherTable(string targetWithColumns, string sourceTable, string fields, string where)
    {
        return Execute("insert into " + targetWithColumns + " select " + fields + " from " + sourceTable + " where " + where);
    }

    /// <summary>The database's current time.</summary>
    public DateTime GetDate()
    {
        return Convert.ToDateTime(GetDataTable("select getdate()").Rows[0][0]);
    }

    /// <summary>The database's current time as text in SQL Server's style 113 (dd mon yyyy hh:mi:ss:mmm).</summary>
    public string GetDate(int style)
    {
        return GetDate().ToString("dd MMM yyyy HH:mm:ss:fff", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Value from column 0, text from column 1; nothing where the data holds "n".</summary>
    public void AddDataToDropDownList(string[,] data, DropDownList list)
    {
        if (data[0, 0] == "n") return;
        for (int i = 0; i < data.GetLength(0); i++)
            list.Items.Add(new ListItem(data[i, 1], data[i, 0]));
    }

    /// <summary>Sends a user who is not signed in, or who has no right to the page, to the sign-in page.</summary>
    public void Call_CheckPageaccessebility(string url)
    {
        HttpContext context = HttpContext.Current;
        string page = System.IO.Path.GetFileName(new Uri(url).AbsolutePath);
        bool allowed = false;
        if (context.Session["userid"] != null)
        {
            SqlCommand command = new SqlCommand("select count(*) from tbl_trans_UserPageRights where upr_userId=@user and upr_page=@page");
            command.Parameters.AddWithValue("@user", context.Session["userid"].ToString());
            command.Parameters.AddWithValue("@page", page);
            allowed = Convert.ToInt32(Fill(command).Rows[0][0]) > 0;
        }
        if (!allowed)
            context.Response.Redirect("~/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(context.Request.RawUrl));
    }
}
