/*
 * Serves the pages' look-up boxes for a signed-in session. The query's type value picks one fixed
 * SQL text from Queries, and the q value, wrapped in %, is bound as @q. The rows come back ordered
 * by their first column as a JSON list of column 0 and column 1 pairs. A missing session or an
 * unknown type gives status 403 and no body.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;

/// <summary>
/// Answers the pages' look-up boxes (CallAjax… in js/common.js) for the text typed so far: a JSON
/// list of {t: text shown, v: value for the box's hidden field}, for a signed-in user only.
/// </summary>
public class Lookup : IHttpHandler, IRequiresSessionState
{
    static readonly Dictionary<string, string> Queries = new Dictionary<string, string>
    {
        { "GroupHrchyCH", "select ChargeGroup_Name+'['+ChargeGroup_Code+']', ChargeGroup_Code from Master_ChargeGroup where ChargeGroup_Type=2 and (ChargeGroup_Name like @q or ChargeGroup_Code like @q)" },
        { "DPAccounts", "select DpAccounts_Name+' ['+DpAccounts_DpID+'-'+DpAccounts_BenID+']', DpAccounts_DpID+'~'+DpAccounts_BenID from Master_DpAccounts where DpAccounts_Name like @q or DpAccounts_DpID like @q or DpAccounts_BenID like @q" },
        { "SearchGroupID", "select gpm_Description+' ['+gpm_code+']', gpm_code from tbl_master_groupMaster where gpm_Description like @q or gpm_code like @q" },
        { "SearchBranchID", "select branch_description+' ['+branch_code+']', branch_code from tbl_master_branch where branch_description like @q or branch_code like @q" },
        { "SearchBankID", "select bnk_bankName+' ['+bnk_micrno+']', bnk_id from tbl_master_bank where bnk_bankName like @q or bnk_micrno like @q" },
    };

    /// <summary>
    /// One instance can serve many requests because ProcessRequest keeps its state in locals and
    /// only reads Queries.
    /// </summary>
    public bool IsReusable { get { return true; } }

    public void ProcessRequest(HttpContext context)
    {
        string sql;
        // The ?? "" turns a missing type into a key that is not in Queries, so it is refused like
        // any unknown type instead of throwing on a null key.
        if (context.Session["userid"] == null || !Queries.TryGetValue(context.Request.QueryString["type"] ?? "", out sql))
        {
            context.Response.StatusCode = 403;
            return;
        }
        DataTable dt = new DataTable();
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        using (SqlCommand cmd = new SqlCommand(sql + " order by 1", con))
        {
            // A missing q binds "%%", which matches every non-null value. Any % or _ the user
            // types acts as a LIKE wildcard.
            cmd.Parameters.AddWithValue("@q", "%" + context.Request.QueryString["q"] + "%");
            new SqlDataAdapter(cmd).Fill(dt);
        }
        List<object> items = new List<object>();
        foreach (DataRow row in dt.Rows)
            items.Add(new Dictionary<string, string> { { "t", row[0].ToString() }, { "v", row[1].ToString() } });
        context.Response.ContentType = "application/json";
        context.Response.Write(new JavaScriptSerializer().Serialize(items));
    }
}
