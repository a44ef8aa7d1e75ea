/*
 * Signs a user in from the login form. One parameterised query matches the login id and password
 * in tbl_master_user and joins the user's last segment, company and financial year, that year's
 * end date and the company's matching exchange row. A match fills the session keys that the pages
 * and DBEngine's access check read, then redirects the user; no match only sets the message.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// The sign-in: checks the login id and password against tbl_master_user and fills the session keys
/// that the pages read from the user's last segment, its company's exchange segment and the
/// financial year, then goes back to the page that was asked for.
/// </summary>
public partial class Login : System.Web.UI.Page
{
    protected TextBox txtUserID;
    protected TextBox txtPassword;
    protected Button btnLogin;
    protected Label lblMessage;

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        DataTable dt = new DataTable();
        // The inner join means a user without a tbl_trans_Lastsegment row gets no row back and
        // cannot sign in. The exchange row is picked where the exchange short name + '-' + segment
        // id equals the last segment's name; if that joined text is null, the membership type is
        // compared instead.
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        using (SqlCommand cmd = new SqlCommand("select u.user_id, l.ls_lastSegment, l.ls_lastCompany, l.ls_lastFinYear, f.FinYear_EndDate, x.exch_internalId"
            + " from tbl_master_user u inner join tbl_trans_Lastsegment l on l.ls_userid=u.user_id"
            + " left join Master_FinYear f on f.FinYear_Code=l.ls_lastFinYear"
            + " left join tbl_master_companyExchange x on x.exch_compId=l.ls_lastCompany"
            + " and isnull((select exh_shortName from tbl_master_Exchange where exh_cntId=x.exch_exchId)+'-'+x.exch_segmentId,x.exch_membershiptype)=(select seg_name from tbl_master_segment where seg_id=l.ls_lastSegment)"
            + " where u.user_loginId=@login and u.user_password=@password", con))
        {
            cmd.Parameters.AddWithValue("@login", txtUserID.Text.Trim());
            cmd.Parameters.AddWithValue("@password", txtPassword.Text);
            new SqlDataAdapter(cmd).Fill(dt);
        }
        // Only row 0 is read, so if more than one exchange row matches, whichever comes first is
        // used.
        if (dt.Rows.Count == 0)
        {
            lblMessage.Text = "Invalid login id or password.";
            return;
        }
        DataRow row = dt.Rows[0];
        Session["userid"] = row["user_id"].ToString();
        Session["userlastsegment"] = row["ls_lastSegment"].ToString();
        // ExchangeSegmentID and userlastsegment both hold ls_lastSegment.
        Session["ExchangeSegmentID"] = row["ls_lastSegment"].ToString();
        Session["LastCompany"] = row["ls_lastCompany"].ToString();
        // Where no exchange row matched, the column is DBNull and its ToString gives an empty
        // string, so usersegid is set to "" rather than left null.
        Session["usersegid"] = row["exch_internalId"].ToString();
        Session["LastFinYear"] = row["ls_lastFinYear"].ToString();
        // FinYearEnd keeps the raw column value, a DateTime or DBNull, not text like the other
        // keys.
        Session["FinYearEnd"] = row["FinYear_EndDate"];
        string back = Request.QueryString["ReturnUrl"];
        // ReturnUrl is followed only when it starts with a single '/'. A value starting with '//'
        // would point to another host, so it is refused, as is any other value; both fall back to
        // the GST add page.
        Response.Redirect(!string.IsNullOrEmpty(back) && back.StartsWith("/") && !back.StartsWith("//") ? back : "~/management/GST.aspx?id=ADD");
    }
}
