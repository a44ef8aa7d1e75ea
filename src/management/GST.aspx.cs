/*
 * Drives a page that adds or edits one GST rate record in Config_GST: a company, exchange segment,
 * start date, CGST/SGST/IGST/UTT rates, charge target, realised and unrealised account codes and a
 * charge group. On the first request ShowForm fills the form, either with defaults (add) or from
 * the stored row (edit), and records the mode in Session["KeyVal"], 0 meaning add. Button1_Click
 * reads that session value: for edit it copies the current row into Config_GST_Log and then
 * updates it, and for add it rejects a duplicate start date and otherwise calls the GSTInsert
 * stored procedure. Client callbacks go through RaiseCallbackEvent and GetCallbackResult, which
 * share the data field, and DevExpress callbacks refill the sub-account lists.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxEditors;
using System.Data.SqlClient;
public partial class management_GST : System.Web.UI.Page, ICallbackEventHandler
{
    /// <summary>
    /// Record key parsed from the "id" query string in edit mode; it stays 0 in add mode and on
    /// postbacks.
    /// </summary>
    int ID;
    DataTable DT = new DataTable();
    /// <summary>
    /// Built from the DBConnectionDefault app setting, the same setting the add path uses for its
    /// direct SqlConnection.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// data carries the callback reply from RaiseCallbackEvent to GetCallbackResult; a new page
    /// object serves each request, so it is null when no branch sets it.
    /// </summary>
    string data, lastsegment;
    string[,] GroupName;
    /// <summary>
    /// Values gathered by Button1_Click just before the update or insert; unused on other requests.
    /// </summary>
    string createdate, createuser, lastmodifyuser, modifydate, group, segment, reacc, unreacc,acc,unacc;
   
    decimal SGSTrate, IGSTrate, CGSTrate,UTTrate;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Assigned on every request, postbacks included, before the DataBind below and before
        // ShowForm reads or sets list values.
        AccessDataSourceaccount.SelectCommand = "SELECT MainAccount_Name,MainAccount_AccountCode FROM [Master_MainAccount]";

        // Rebound on every request, so on the first request the list is filled before ShowForm
        // inserts its placeholder and sets the stored value.
        ddlunracc.DataBind();
         
        // Session["userlastsegment"] must be set; a missing entry makes ToString throw
        // NullReferenceException here.
        lastsegment = Session["userlastsegment"].ToString();
        if (!IsPostBack)
        {
           
            // Only on the first request, so that on postbacks the values the user entered are not
            // overwritten with defaults or stored data.
            ShowForm();
            
            txtGroup.Attributes.Add("onkeyup", "CallAjax(this,'GroupHrchyCH',event)");
         
            // When the user's segment is "3", the charge group box and its label are disabled.
            if (Session["userlastsegment"].ToString() == "3")
            {
                txtGroup.Enabled = false;
                lbl6.Enabled   =false;
            }
            else
            {
                txtGroup.Enabled = true;
                lbl6.Enabled   =true;
            }
        }
        // Runs on every request and passes the segment to the client function Valueseg.
        string cstext1 = "<script language='javascript'>Valueseg('" + lastsegment + "');</script>";
        ClientScript.RegisterStartupScript(this.GetType(), "JScript", cstext1);

        // Builds the client function CallServer(arg, context), which sends arg to
        // RaiseCallbackEvent and hands the string from GetCallbackResult to ReceiveServerData.
        string cbReference = Page.ClientScript.GetCallbackEventReference(this, "arg", "ReceiveServerData", "context");
        String callbackScript = "function CallServer(arg, context)" + "{ " + cbReference + ";}";
        Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "CallServer", callbackScript, true);
        hdType.Value = Session["userlastsegment"].ToString();
        // If textValidation() returns false in the browser, the form is not submitted and
        // Button1_Click does not run.
        Button1.Attributes.Add("Onclick", "Javascript:return textValidation();");
    }

    /// <summary>
    /// The callback parameter is the main account code picked on the client, and it is used to
    /// reload the realised sub-account list.
    /// </summary>
    protected void ddlrsubacc_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        FillSubAccount(e.Parameter);

    }

    /// <summary>
    /// An empty or null code returns early and leaves the list as it was.
    /// </summary>
    protected void FillSubAccount(string account)
    {
        if (String.IsNullOrEmpty(account))
        {
            return;
        }
        // Both sub-account lists share AccessDataSourceSubAcc, so each fill overwrites its first
        // parameter before binding.
        AccessDataSourceSubAcc.SelectParameters[0].DefaultValue = account;
        ddlrsubacc.DataBind();  

        
    }

    /// <summary>
    /// Same as ddlrsubacc_Callback, but it reloads the unrealised sub-account list.
    /// </summary>
    protected void ddlunrsubacc_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        FillUnSubAccount(e.Parameter);
    }

    protected void FillUnSubAccount(string account)
    {
        if (String.IsNullOrEmpty(account))
        {
            return;
        }
        AccessDataSourceSubAcc.SelectParameters[0].DefaultValue = account;
        ddlunrsubacc.DataBind();
      

    }

  
    /// <summary>
    /// The "id" query string selects the mode: a value that contains "ADD" means add, and any other
    /// value must parse as an integer record key.
    /// </summary>
    private void ShowForm()
    {

        if (Request.QueryString["id"].Contains("ADD"))
        {
            ddlcmpname.Value = Session["LastCompany"].ToString();
            // Looks up the name of the user's segment; a first cell of "n" is treated as no match,
            // and the segment text is then left unchanged.
            string[,] SegmentName = oDBEngine.GetFieldValue("tbl_master_segment", "seg_name", " seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "'", 1);
            if (SegmentName[0, 0] != "n")
            {
                ddlsegment.Text = SegmentName[0, 0];
            }
            ddlcmpname.ClientEnabled = false;
            ddlsegment.ClientEnabled = false;
            
            // Puts a placeholder item at index 0 of both main account lists so that no real
            // account looks chosen.
            ddlunracc.Items.Insert(0, new ListEditItem("--Select --"));
            ddlunracc.Value = "--Select Account--";
          
            ddlrmainacc.Items.Insert(0, new ListEditItem("--Select --"));
            ddlrmainacc.Value = "--Select Account--";

          
            txtCGSTrate.Text = "";
            txtSGSTrate.Text = "";
            txtIGSTrate.Text = "";

            Dateedit.Value = null;

            // A value of 0 tells Button1_Click to insert a new record rather than update one.
            HttpContext.Current.Session["KeyVal"] = 0;

        }
        else
        {

            Dateedit.Enabled = false;
            if (Request.QueryString["id"] != null)
            {
                // int.Parse throws FormatException for an id that is neither numeric nor contains
                // "ADD".
                ID = int.Parse(Request.QueryString["id"]);
                HttpContext.Current.Session["KeyVal"] = ID;
            }
            string[,] MainData;
            if (ID != 0)
            {
                // The requested columns land in MainData[0,0..12] in the listed order: 0 company,
                // 1 segment, 2 start date, 3 CGST, 4 SGST, 5 IGST, 6 charge target, 7 and 8
                // realised main and sub account, 9 and 10 unrealised main and sub account, 11
                // charge group code, 12 UTT.
                MainData = oDBEngine.GetFieldValue(" Config_GST ", " GST_CompanyID, GST_ExchangeSegmentID,GST_DateFrom,GST_CGST,GST_SGST, GST_IGST, GST_ChargeTo, GST_GnAcCodeRealised, GST_SbAcCodeRealised, GST_GnAcCodeUnRealised, GST_SbAcCodeUnRealised,GST_ChargeGroupID,GST_UTT ", " GST_ID=" + ID, 13);
            }
            else
            {
                MainData = oDBEngine.GetFieldValue(" Config_GST ", " GST_CompanyID, GST_ExchangeSegmentID,GST_DateFrom,GST_CGST,GST_SGST, GST_IGST, GST_ChargeTo, GST_GnAcCodeRealised, GST_SbAcCodeRealised, GST_GnAcCodeUnRealised, GST_SbAcCodeUnRealised,GST_ChargeGroupID,GST_UTT ", " GST_ID=" + ID, 14);

            }
            ddlsegment.ClientEnabled = false;
            ddlcmpname.Value = MainData[0, 0];
            ddlsegment.Value = MainData[0, 1].Trim();
            ddlcmpname.ClientEnabled = false;

            ddlrmainacc.Value = MainData[0, 7];

            ddlrsubacc.Value = MainData[0, 8].Trim();        

            // A null or "0" sub-account means none is stored; otherwise the sub list is loaded for
            // the stored main account and the client shows the sub-account row.
            if (ddlrsubacc.Value != null  && ddlrsubacc.Value.ToString() !="0")
            {

                FillSubAccount(ddlrmainacc.Value.ToString());

              
                // The keys "test" and "test1" differ, so both the realised and the unrealised
                // display scripts are registered; a script registered again under an existing key
                // would be ignored.
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test", "<script>displaysubclient();</script>");
            }
            else
            {
               

                
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test", "<script>displaysubclientnot();</script>");

            }

            ddlunracc.Value = MainData[0, 9];
            ddlunrsubacc.Value = MainData[0, 10].Trim();          

            // Same rule for the unrealised side: a null or "0" value hides the sub-account row.
            if (ddlunrsubacc.Value != null && ddlunrsubacc.Value.ToString() !="0")
            {             
                    FillUnSubAccount(ddlunracc.Value.ToString());
               
                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test1", "<script>displayGST();</script>");
            }
            else
            {
         

                this.Page.ClientScript.RegisterStartupScript(typeof(Page), "test1", "<script>displayGSTnot();</script>");
            }


          
            txtSGSTrate.Text = MainData[0, 4];
            txtCGSTrate.Text = MainData[0, 3];
            txtIGSTrate.Text = MainData[0, 5];
            // An empty stored date leaves the editor blank instead of passing "" to
            // Convert.ToDateTime, which would throw.
            if (MainData[0, 2] != "")
            {
                Dateedit.Value = Convert.ToDateTime(MainData[0, 2]);
            }
            else
            {
               Dateedit.Value = null;
                
            }
            cmbcharge.SelectedValue = MainData[0, 6];
            // An empty group code clears the visible box; otherwise the code is looked up to show
            // its name.
            if (MainData[0, 11].ToString().Trim() == "")
            {
                txtGroup.Text = "";
            }
            else
            {

                // Shows the group as name followed by the code in brackets, for example a name "X"
                // with code "01" gives "X[01]"; only groups of type '2' match.
                GroupName = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2'and ChargeGroup_Code='" + MainData[0, 11].Replace("'", "''") + "'", 1);
                txtGroup.Text = GroupName[0, 0];
                // The hidden box keeps the bare code, which is what both save paths store.
                txtGroup_hidden.Text = MainData[0, 11];

            }
            // UTT is shown as stored, next to the other rates.
            txtUTT.Text = MainData[0, 12];

        }
    }


    /// <summary>
    /// Saves the form: a non-zero Session["KeyVal"] means update that record, and 0 means insert a
    /// new one.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)

    {

        int n = Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
        createuser = HttpContext.Current.Session["userid"].ToString();
        // Update mode records the current user and the database date as the modifier; add mode
        // leaves both empty.
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            lastmodifyuser = HttpContext.Current.Session["userid"].ToString();
        }
        else
        {
            lastmodifyuser = "";
        }
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            modifydate = oDBEngine.GetDate().ToString();
        }

        else
        {
            modifydate = "";
        }
        if (int.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            ddlsegment.Enabled = false;
            ddlunrsubacc.Enabled = false;
            ddlrsubacc.Enabled = false;
            segment = ddlsegment.SelectedItem.Value.ToString();
            // An empty or "0" account text is stored as an empty string, and only a real choice
            // passes its selected value.
            if (ddlrmainacc.Text == "")
            {
                acc = "";
            }
            else if (ddlrmainacc.Text == "0")
            {
                acc = "";
            }
            else
            {
                acc = ddlrmainacc.SelectedItem.Value.ToString();
            }
            if (ddlunracc.Text == "")
            {
                unacc = "";
            }
            else if (ddlunracc.Text == "0")
            {
                unacc = "";
            }
            else
            {
                unacc = ddlunracc.SelectedItem.Value.ToString();
            }
            if (ddlrsubacc.Text == "")
            {
                reacc = "";
            }
            else if (ddlrsubacc.Text == "0")
            {
                reacc = "";
            }
            else
            {
                reacc = ddlrsubacc.SelectedItem.Value.ToString();
            }
            if (ddlunrsubacc.Text == "")
            {
                unreacc = "";
            }
            else if (ddlunrsubacc.Text == "0")
            {
                unreacc = "";
            }
            else
            {
                unreacc = ddlunrsubacc.SelectedItem.Value.ToString();
            }
            // A blank rate counts as 0; text such as "9" becomes 9m, and non-numeric text makes
            // Convert.ToDecimal throw FormatException, which this branch does not catch.
            if (txtSGSTrate.Text == "")
            {
                SGSTrate = 0;

            }
            else
            {
                SGSTrate = Convert.ToDecimal(txtSGSTrate.Text.ToString());

            }
            if (txtIGSTrate.Text == "")
            {
                IGSTrate = 0;

            }
            else
            {
                IGSTrate = Convert.ToDecimal(txtIGSTrate.Text.ToString());

            }
            if (txtCGSTrate.Text == "")
            {
                CGSTrate = 0;

            }
            else
            {
                CGSTrate = Convert.ToDecimal(txtCGSTrate.Text.ToString());

            }

            // The stored group code comes from the hidden box, but only while the visible box is
            // non-empty, so clearing the visible text clears the group.
            if (txtGroup.Text == "")
            {
                group = "";
            }
            else
            {
                group = txtGroup_hidden.Text.ToString();
            }

            if (txtUTT.Text == "")
            {
                UTTrate = 0;
            }
            else
            {
                UTTrate = Convert.ToDecimal(txtUTT.Text.ToString());
            }


            // Builds the SET list for the update; quotes in text values are doubled (a'b becomes
            // a''b), while the rates and the create user are placed without quotes.
            string conn = "GST_CompanyID='" + Convert.ToString(ddlcmpname.SelectedItem.Value).Replace("'", "''") + "', GST_ExchangeSegmentID='" + segment.Replace("'", "''") + "',  GST_DateFrom='" + Dateedit.Value + "', GST_CGST=" + CGSTrate + ", GST_SGST=" + SGSTrate + ", GST_IGST=" + IGSTrate + ", GST_ChargeTo='" + Convert.ToString(cmbcharge.SelectedItem.Value).Replace("'", "''") + "', GST_GnAcCodeRealised='" + acc.Replace("'", "''") + "', GST_SbAcCodeRealised='" + reacc.Replace("'", "''") + "', GST_GnAcCodeUnRealised='" + unacc.Replace("'", "''") + "', GST_SbAcCodeUnRealised='" + unreacc.Replace("'", "''") + "',  GST_CreateUser=" + createuser + ",GST_ModifyUser='" + lastmodifyuser.Replace("'", "''") + "',GST_ModifyDateTime='" + modifydate.Replace("'", "''") + "',GST_ChargeGroupID='" + group.Replace("'", "''") + "',GST_UTT="+UTTrate+"";
            // Copies the current row into Config_GST_Log with status 'U' before the update, so the
            // log keeps the values from before the change; this call must come before
            // SetFieldValue.
            oDBEngine.InsertDataFromAnotherTable("Config_GST_Log(GST_ID, GST_CompanyID, GST_ExchangeSegmentID, GST_ChargeGroupID, GST_DateFrom, GST_DateTo, GST_CGST, GST_SGST, GST_IGST, GST_ChargeTo,GST_GnAcCodeRealised,GST_SbAcCodeRealised,GST_GnAcCodeUnRealised,GST_SbAcCodeUnRealised,GST_CreateUser,GST_CreateDateTime,GST_ModifyUser,GST_ModifyDateTime,GST_status,GST_UTT)", "Config_GST", "GST_ID, GST_CompanyID, GST_ExchangeSegmentID, GST_ChargeGroupID, GST_DateFrom, GST_DateTo, GST_CGST, GST_SGST, GST_IGST, GST_ChargeTo,GST_GnAcCodeRealised,GST_SbAcCodeRealised,GST_GnAcCodeUnRealised,GST_SbAcCodeUnRealised,GST_CreateUser,GST_CreateDateTime,GST_ModifyUser,GST_ModifyDateTime,'U',GST_UTT", " GST_ID='" + System.Web.HttpContext.Current.Session["KeyVal"].ToString() + "'");
            // Overwrites the record whose key is in Session["KeyVal"].
            oDBEngine.SetFieldValue("Config_GST", conn, " GST_ID='" + System.Web.HttpContext.Current.Session["KeyVal"].ToString() + "'");


            // Closes the client window after the update.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>winclose();</script>");
        }
        else
        {
           

            // Only the add path is inside this try; its exceptions end up in the alert below.
            try
            {
                    string chk = "";
                    DataTable dt;

                    // Finds existing records with the same segment, company and charge group;
                    // segment and company come from the session here, not from the dropdowns.
                    dt = oDBEngine.GetDataTable("select GST_DateFrom from Config_GST where GST_ExchangeSegmentID='" + Session["Usersegid"].ToString() + "' and GST_CompanyID='" + Session["LastCompany"].ToString() + "' and GST_ChargeGroupID='" + txtGroup_hidden.Text.ToString().Replace("'", "''") + "' ");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Start dates are compared by their string forms, so a match needs the
                        // same date and time text as the stored value.
                        if (dt.Rows[i]["GST_DateFrom"].ToString() == Convert.ToString(Dateedit.Value))
                        {
                            chk = "checked";
                            // On a duplicate start date the client ALERT is shown, and because chk
                            // is "checked" no insert happens.
                            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript21", "<script>ALERT('');</script>");
                            break;
                        }
                    }
                    if (chk != "checked")
                    {

                        ddlsegment.Enabled = true;
                        ddlunrsubacc.Enabled = true;
                        ddlrsubacc.Enabled = true;
                        // The creation time comes from the database clock and is also kept in
                        // Session["cdate"].
                        createdate = oDBEngine.GetDate().ToString();
                        Session["cdate"] = createdate;
                       

                        string connectionString = ConfigurationSettings.AppSettings["DBConnectionDefault"];

                        // The using blocks close the connection and dispose the command even when
                        // the insert throws.
                        using (SqlConnection ObjConn = new SqlConnection(connectionString))
                        {
                        ObjConn.Open();

                        using (SqlCommand ObjCommand = new SqlCommand("GSTInsert", ObjConn))
                        {
                        ObjCommand.CommandType = CommandType.StoredProcedure;
                        // A missing selection is sent as an empty string instead of a null
                        // parameter.
                        if (ddlcmpname.SelectedItem != null)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_CompanyID", ddlcmpname.SelectedItem.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_CompanyID", "");
                        }
                        if (ddlsegment.Items.Count != 0)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_ExchangeSegmentID", ddlsegment.SelectedItem.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_ExchangeSegmentID", "");
                        }
                        if (txtGroup_hidden.Text != "")
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_ChargeGroupID", txtGroup_hidden.Text.ToString());
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_ChargeGroupID", "");
                        }
                        if (txtCGSTrate.Text != "")
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_CGST", Convert.ToDecimal(txtCGSTrate.Text.ToString()));
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_CGST", Convert.ToDecimal("0"));
                        }
                        if (txtSGSTrate.Text != "")
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_SGST", Convert.ToDecimal(txtSGSTrate.Text.ToString()));
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_SGST", Convert.ToDecimal("0"));
                        }
                        if (txtIGSTrate.Text != "")
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_IGST", Convert.ToDecimal(txtIGSTrate.Text.ToString()));
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_IGST", Convert.ToDecimal("0"));
                        }

                        ObjCommand.Parameters.AddWithValue("@GST_ChargeTo", cmbcharge.SelectedItem.Value);
                        if (ddlrmainacc.SelectedItem != null)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_GnAcCodeRealised", ddlrmainacc.SelectedItem.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_GnAcCodeRealised", "");
                        }
                      


                        // A blank date is sent as an empty string for @GST_DateFrom.
                        if (Dateedit.Value != null)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_DateFrom", Dateedit.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_DateFrom", "");
                        }
                        if (ddlunracc.SelectedItem != null)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_GnAcCodeUnRealised", ddlunracc.SelectedItem.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_GnAcCodeUnRealised", "");
                        }
                        if (ddlunrsubacc.SelectedItem != null)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_SbAcCodeUnRealised", ddlunrsubacc.SelectedItem.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_SbAcCodeUnRealised", "");
                        }
                        if (ddlrsubacc.SelectedItem != null)
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_SbAcCodeRealised", ddlrsubacc.SelectedItem.Value);
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_SbAcCodeRealised", "");
                        }

                        ObjCommand.Parameters.AddWithValue("@GST_CreateUser", createuser);
                        ObjCommand.Parameters.AddWithValue("@GST_CreateDateTime", createdate);
                        // In add mode lastmodifyuser is "", so 0 is sent as the modifier, because
                        // Convert.ToInt32 would throw on "".
                        if (lastmodifyuser == "")
                        {
                            lastmodifyuser = "0";
                        }
                        ObjCommand.Parameters.AddWithValue("@GST_ModifyUser", Convert.ToInt32(lastmodifyuser));
                        if (txtUTT.Text != "")
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_UTT", Convert.ToDecimal(txtUTT.Text.ToString()));
                        }
                        else
                        {
                            ObjCommand.Parameters.AddWithValue("@GST_UTT", Convert.ToDecimal("0"));
                        }
                        // Runs GSTInsert and closes the window only after it returns without an
                        // exception.
                        ObjCommand.ExecuteNonQuery();

                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript2", "<script>winclose();</script>");
                        }
                        }
                    }

                   
            }
            catch (Exception ex)
            {
                // JavaScriptStringEncode escapes the exception message so that it fits inside the
                // quoted alert argument.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript3", "<script>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
            }

        }      
    }


    #region Callback Related Code

    /// <summary>
    /// The argument has the form "Command~Value"; for example "AccRel~1001" looks up account 1001
    /// and sets data to "AccRel~Y" or "AccRel~N". An argument without '~' makes val[1] throw
    /// IndexOutOfRangeException.
    /// </summary>
    void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
    {
       

        string[] val = eventArgument.Split('~');

        // Stores the account code in Session["Key"] and answers Y only when its sub-ledger type is
        // "Custom".
        if (val[0] == "AccRel")
        {
            Session["Key"] = val[1].ToString();
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", "MainAccount_AccountCode='" + val[1].Replace("'", "''") + "'");
            // When no account matches, data stays unset and the callback returns null.
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() == "Custom")
                {
                    data = "AccRel" + '~' + "Y";
                }
                else
                {
                    data = "AccRel" + '~' + "N";
                }
            }
        }
        // Same check as AccRel, but the reply is tagged AccUnRel so the client can tell the two
        // lists apart.
        if (val[0] == "AccUnRel")
        {
            Session["Key"] = val[1].ToString();
            DT = oDBEngine.GetDataTable(" Master_MainAccount ", "MainAccount_SubLedgerType", " MainAccount_AccountCode='" + val[1].Replace("'", "''") + "'");
            if (DT.Rows.Count > 0)
            {
                if (DT.Rows[0]["MainAccount_SubLedgerType"].ToString() == "Custom")
                {
                    data = "AccUnRel" + '~' + "Y";
                }
                else
                {
                    data = "AccUnRel" + '~' + "N";
                }
            }
        }
        // Answers Y when the company has at least one row in the table picked below.
        if (val[0] == "Segment")
        {
            Session["Key"] = val[1].ToString();
            // For user segments "9" and "10" the company's entries in tbl_master_companyDp are
            // checked; for all other segments the check uses tbl_master_companyExchange.
            if ((Session["userlastsegment"].ToString() == "9") || (Session["userlastsegment"].ToString() == "10"))
            {
                DT = oDBEngine.GetDataTable("tbl_master_companyDp", "dp_dpid", "dp_companyId='" + val[1].Replace("'", "''") + "'");
            }
            else
            {
                DT = oDBEngine.GetDataTable("tbl_master_companyExchange", "exch_segmentId", " exch_compId='" + val[1].Replace("'", "''") + "'");
            }
            if (DT.Rows.Count > 0)
            {
                data = "Segment" + '~' + "Y";
            }
            else
            {
                data = "Segment" + '~' + "N";
            }
        }

    }

    /// <summary>
    /// Called after RaiseCallbackEvent in the same request, so it returns the reply just built, or
    /// null for an unknown command.
    /// </summary>
    string ICallbackEventHandler.GetCallbackResult()
    {

        return data;
    }

    #endregion

}
