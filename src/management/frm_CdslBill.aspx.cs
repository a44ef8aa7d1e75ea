/*
 * Lets a user check, generate and delete CDSL bills for one month of the current financial year,
 * with each action run by a stored procedure. Page_PreInit checks page access, and the first
 * Page_Load fills the bill date, due date and month from the session's financial-year end. A
 * client callback in cmb_Callback looks up the company, internal id and TM code for the user's
 * last segment and works out the month's first and last day. It then runs one of four procedures,
 * chosen by the callback parameter, into the Dt field. cmb_CustomJSProperties reads Dt's first
 * cell as a status code, turns it into the client property cpretValue and empties Dt, so it relies
 * on running after the callback within the same request.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxClasses;


public partial class management_frm_CdslBill : System.Web.UI.Page
{

    public string[] InputName = new string[5];
    public string[] InputType = new string[5];
    public string[] InputValue = new string[5];
    /// <summary>
    /// Result of whichever procedure cmb_Callback ran; cmb_CustomJSProperties reads it later in the
    /// same request and then resets it.
    /// </summary>
    DataTable Dt = new DataTable();
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    String dp;
    protected void Page_PreInit(object sender, EventArgs e)
    {
        string pagename = HttpContext.Current.Request.Url.ToString();
        this.oDBEngine.Call_CheckPageaccessebility(pagename);
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing user id only queues the client SignOff script; the rest of Page_Load still
        // runs.
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        // The key check keeps PageLoad() from being queued twice if another control already
        // registered "Today".
        if (!ClientScript.IsStartupScriptRegistered("Today"))
        {
            ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Today", "<script>PageLoad();</script>");
        }
        if (!IsPostBack)
        {
            // Defaults are set only on the first request, so postbacks keep the dates and month
            // the user entered.
            bindFrmToDate();
        }
    }
    void bindFrmToDate()
    {
        DateTime CurrentDate;

        // Convert.ToDateTime turns a null session value into DateTime.MinValue, so both date boxes
        // would show that date.
        CurrentDate = Convert.ToDateTime(Session["FinYearEnd"]);

        txtbillDate.Text = CurrentDate.ToString("dd-MM-yyyy");
        // The due date defaults to seven days after the bill date, and both use day-month-year
        // text.
        txtDueDate.Text = CurrentDate.AddDays(7).ToString("dd-MM-yyyy");
        // The month combo is matched by the abbreviated month name in the current culture.
        cmbMonth.Value = String.Format("{0:MMM}", CurrentDate);
    }
    protected void cmb_Callback(object source, CallbackEventArgsBase e)
    {

        dp = "CDSL";
        string month;
        // LastFinYear is read as two years joined by '-', the start year first.
        string year = HttpContext.Current.Session["LastFinYear"].ToString().Trim();
        string[] finyear;
        int monthInt;
        DateTime Mydate;

        string companyId, segmentid, InternalDpID;
        DataTable temp;

        // DateTime.Parse throws if the combo text is not a month name the current culture
        // recognises.
        DateTime dt = DateTime.Parse("1." + cmbMonth.SelectedItem.Text + " 2008"); //get any date and get it month
        monthInt = dt.Month;
        finyear = year.Split('-');
        // Financial-year months January to March fall in the second year. For a value A-B, "Feb"
        // gives year B and "Jun" gives year A.
        if (monthInt <= 3)
        {
            year = finyear[1];
        }
        else
        {
            year = finyear[0];  //else in start of the year
        }

        // The query takes the first company recorded for the user's last segment and keeps only
        // exchange rows whose segment name matches that segment id.
        temp = oDBEngine.GetDataTable("(select exch_compId,exch_internalId,exch_TMCode, isnull((select exh_shortName from tbl_master_Exchange where exh_cntId=tbl_master_companyExchange.exch_exchId)+'-'+exch_segmentId,exch_membershiptype) as Segment from tbl_master_companyExchange where exch_compid in  (select top 1 ls_lastCompany from tbl_trans_Lastsegment where ls_lastSegment=" + Session["userlastsegment"] + ")) as D ", "*", "Segment in(select seg_name from tbl_master_segment where seg_id=" + Session["userlastsegment"] + ")");

        // With no matching row, Rows[0] throws and the callback fails before any procedure runs.
        companyId = temp.Rows[0][0].ToString();
        // InternalDpID takes the third column (exch_TMCode) and segmentid the second
        // (exch_internalId).
        InternalDpID = temp.Rows[0][2].ToString();
        segmentid = temp.Rows[0][1].ToString();
        string currentDate, endDate;
        // This start date uses the combo's Value, while monthInt came from its Text.
        currentDate = "01 " + Convert.ToString(cmbMonth.SelectedItem.Value) + " " + year;


        Mydate = new DateTime(Convert.ToInt32(year), monthInt, 1);
        // One tick before the next month's first day is the last instant of the chosen month, so
        // for month 2 of a non-leap year it lands on the 28th.
        DateTime endDate1 = Mydate.AddMonths(1).AddTicks(-1);

        // The format drops the time, so the procedure gets only the last calendar day.
        endDate = String.Format("{0:dd/MMMM/yyyy}", endDate1);

        // Parameter "0" runs the working-days check for the month.
        if (e.Parameter.ToString() == "0")
        {

            SqlConnection conn;
            SqlCommand study_cmd;
            SqlDataAdapter adap;
            using (conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                study_cmd = new SqlCommand("Cdsl_WorkingDays_in_Month", conn);

                study_cmd.CommandType = CommandType.StoredProcedure;
                study_cmd.Parameters.AddWithValue("@currentDate", currentDate);
                study_cmd.Parameters.AddWithValue("@dpId", InternalDpID);
                study_cmd.Parameters.AddWithValue("@dp", dp);
                study_cmd.CommandTimeout = 0;
                adap = new SqlDataAdapter();
                adap.SelectCommand = study_cmd;
                adap.Fill(Dt);
                // When the procedure returns nothing, Dt is rebuilt as one unnamed column holding
                // "40". Reset also drops the columns, so a new column must be added before the
                // row. cmb_CustomJSProperties passes "40" to the client as is.
                if (Dt.Rows.Count == 0)
                {
                    Dt.Reset();
                    DataColumn dc = new DataColumn();

                    Dt.Columns.Add(dc);
                    DataRow rw = Dt.NewRow();
                    rw[0] = "40";
                    Dt.Rows.Add(rw);
                }
            }
        }
        else if (e.Parameter.ToString() == "1")
        {
            SqlConnection conn;
            SqlCommand study_cmd;

            SqlDataAdapter adap;

            using (conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                study_cmd = new SqlCommand("cdslBill1", conn);

                study_cmd.CommandType = CommandType.StoredProcedure;
                study_cmd.Parameters.AddWithValue("@startDate", currentDate);
                study_cmd.Parameters.AddWithValue("@endDate", endDate);
                study_cmd.Parameters.AddWithValue("@BillDate", txtbillDate.Value);
                study_cmd.Parameters.AddWithValue("@companyId", companyId);
                study_cmd.Parameters.AddWithValue("@DpId", InternalDpID);
                study_cmd.Parameters.AddWithValue("@user", Session["userid"]);
                study_cmd.Parameters.AddWithValue("@DPChargeMembers_SegmentID", segmentid);
                study_cmd.Parameters.AddWithValue("@param", ddlBillOrder.SelectedItem.Value.ToString());
                study_cmd.Parameters.AddWithValue("@DueDate", txtDueDate.Value);
                study_cmd.CommandTimeout = 0;
                adap = new SqlDataAdapter();
                adap.SelectCommand = study_cmd;
                adap.Fill(Dt);
                // Status "3" means the bill was generated, and only then is the view formatting
                // run for the same month, company and ids.
                if (Dt.Rows.Count > 0 && Dt.Rows[0][0].ToString() == "3")
                {
                    cdslBillViewCalculation c = new cdslBillViewCalculation();
                    c.cdslBillViewFormatting(Convert.ToString(cmbMonth.SelectedItem.Value), companyId, InternalDpID, segmentid, dp);
                }
            }
        }
        else if (e.Parameter.ToString() == "2")
        {

            // The year 1900 is a filler; only the month matters here, because the financial year
            // is passed separately.
            String startDate1 = "01 " + cmbMonth.SelectedItem.Text + " 1900";

            SqlConnection conn;
            SqlCommand study_cmd;

            SqlDataAdapter adap;
            using (conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                study_cmd = new SqlCommand("cdslBill_Delete", conn);
                study_cmd.CommandType = CommandType.StoredProcedure;
                study_cmd.Parameters.AddWithValue("date", startDate1);
                study_cmd.Parameters.AddWithValue("dp", dp);
                study_cmd.Parameters.AddWithValue("financialYear", HttpContext.Current.Session["LastFinYear"].ToString().Trim());
                study_cmd.CommandTimeout = 0;
                adap = new SqlDataAdapter();
                adap.SelectCommand = study_cmd;
                adap.Fill(Dt);
            }
        }
        else if (e.Parameter.ToString() == "3")
        {

            SqlConnection conn;
            SqlCommand study_cmd;
            SqlDataAdapter adap;
            using (conn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
            {
                study_cmd = new SqlCommand("Cdsl_DpPrice_WorkingDays_in_Month", conn);

                study_cmd.CommandType = CommandType.StoredProcedure;
                study_cmd.Parameters.AddWithValue("@currentDate", currentDate);
                study_cmd.Parameters.AddWithValue("@dp", "CDSL");
                study_cmd.CommandTimeout = 0;
                adap = new SqlDataAdapter();
                adap.SelectCommand = study_cmd;
                adap.Fill(Dt);
                if (Dt.Rows.Count == 0)
                {
                    Dt.Reset();
                    DataColumn dc = new DataColumn();

                    Dt.Columns.Add(dc);
                    DataRow rw = Dt.NewRow();
                    rw[0] = "50";
                    Dt.Rows.Add(rw);
                }
            }
        }


    }


    /// <summary>
    /// Sends the result of the callback's procedure to the client as cpretValue, chosen by the
    /// status code in the first column of the first row. Codes 1, 2, 20 and 30 join column 1 of
    /// every row with ", ". Codes 999 and 1000 send named columns, URL-encoded after a ';'. Any
    /// other code gives a generic error message. When Dt is empty, no property is set.
    /// </summary>
    protected void cmb_CustomJSProperties(object sender, CustomJSPropertiesEventArgs e)
    {


        string date = "";

        if (Dt.Rows.Count > 0)
        {
            if (Dt.Rows[0][0].ToString() == "1")
            {

                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    if (date == "")
                        date = Dt.Rows[i][1].ToString();
                    else
                        date = date + ", " + Dt.Rows[i][1].ToString();
                }
                e.Properties["cpretValue"] = "Please Import DP50 of these dates.\n" + date;


            }
            else if (Dt.Rows[0][0].ToString() == "2")
            {
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    if (date == "")
                        date = Dt.Rows[i][1].ToString();
                    else
                        date = date + ", " + Dt.Rows[i][1].ToString();
                }
                e.Properties["cpretValue"] = "Bill already generated for these dates.\n" + date;

            }
            else if (Dt.Rows[0][0].ToString() == "3")
            {
                e.Properties["cpretValue"] = "Bill Successfully Generated.";


            }
            else if (Dt.Rows[0][0].ToString() == "10")
            {
                e.Properties["cpretValue"] = "Bill Successfully Deleted.";


            }
            else if (Dt.Rows[0][0].ToString() == "20")
            {
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    if (date == "")
                        date = Dt.Rows[i][1].ToString();
                    else
                        date = date + ", " + Dt.Rows[i][1].ToString();
                }
                // Codes "20" and "30" are followed straight away by the date list, with no
                // separator, so the client must strip the two-character prefix.
                e.Properties["cpretValue"] = "20" + date;

            }
            else if (Dt.Rows[0][0].ToString() == "30")
            {
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    if (date == "")
                        date = Dt.Rows[i][1].ToString();
                    else
                        date = date + ", " + Dt.Rows[i][1].ToString();
                }
                e.Properties["cpretValue"] = "30" + date;

            }
            else if (Dt.Rows[0][0].ToString() == "111")
            {
                e.Properties["cpretValue"] = "Please Update ISIN List.";

            }
            else if (Dt.Rows[0][0].ToString() == "222")
            {
                e.Properties["cpretValue"] = "Please Update Client List.";

            }
            else if (Dt.Rows[0][0].ToString() == "999")
            {
                // The start and end times are joined with ',' and URL-encoded so the client can
                // split them after the "999;" prefix.
                e.Properties["cpretValue"] = "999;" + Server.UrlEncode(Dt.Rows[0]["StartTime"].ToString() + "," + Dt.Rows[0]["EndTime"].ToString());
            }
            else if (Dt.Rows[0][0].ToString() == "1000")
            {
                e.Properties["cpretValue"] = "1000;" + Server.UrlEncode(Dt.Rows[0]["StartTime"].ToString() + "," + Dt.Rows[0]["EndTime"].ToString() + "," + Dt.Rows[0]["SegmentID"].ToString());
            }
            else if (Dt.Rows[0][0].ToString() == "40")
            {
                e.Properties["cpretValue"] = "40";


            }
            else if (Dt.Rows[0][0].ToString() == "50")
            {
                e.Properties["cpretValue"] = "50";
            }
            else
            {
                e.Properties["cpretValue"] = "A problem occured please try later.";

            }
            // Reset clears both the rows and the columns, so a later read starts from an empty
            // table.
            Dt.Reset();
        }
    }
}
