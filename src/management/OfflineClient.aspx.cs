/*
 * Lets a signed-in user build a batch of offline account entries in an XML file of their own, one
 * form submission at a time, and later send the whole batch to a stored procedure. Page_Load sets
 * the per-user file path, and on the first request it fills the list controls. Save copies every
 * form control into a matching string field. It then either creates the file with a new single-row
 * table or reads the file, appends a row and writes it back. Save-to-database sends the file's XML
 * and, on success, deletes the file. The field list, the column list and both row-adding calls
 * must keep the same order.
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
using System.IO;
using System.Data.SqlClient;

public partial class management_OfflineClient : System.Web.UI.Page
{
    DataTable dt = new DataTable();
    /// <summary>
    /// Holds the file's contents as read by ReadXml, both when a row is appended and when the batch
    /// is sent to the database; a new page object, and so an empty set, is used for each request.
    /// </summary>
    DataSet datatemp = new DataSet();
    /// <summary>
    /// Built from the same DBConnectionDefault app setting that btnSaveDB_Click opens directly.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]);
    /// <summary>
    /// Keeps the group rows last fetched by groupBind, which are also the GroupType data source.
    /// </summary>
    DataTable dtGroupFrom = new DataTable();
    public string sourceex = "";

    /// <summary>
    /// Appends the current entry to the table loaded from the XML file. The values are passed
    /// positionally in the column order of createXMLFileStructure, AuthFlag included, which is the
    /// column order of the loaded table.
    /// </summary>
    public void addRowsToDataSet()
    {
        //Now Add Row to the table
        DataRowCollection drc = datatemp.Tables[0].Rows;

        // DataRowCollection.Add fills columns by position. If the loaded file has fewer columns
        // than values passed, it throws ArgumentException and nothing is written back.
        drc.Add(NsdlOfflineAccount_FinYear
                  , NsdlOfflineAccount_CompanyID
                  , NsdlOfflineAccount_DPID
                  , NsdlOfflineAccount_BranchID
                  , NsdlOfflineAccount_SendBranchAsRef1
                  , NsdlOfflineAccount_GroupID
                  , NsdlOfflineAccount_SendGroupAsRef2
                  , NsdlOfflineAccount_AccountCategory
                  , NsdlOfflineAccount_BeneficiarySubType
                  , NsdlOfflineAccount_ShortName
                  , NsdlOfflineAccount_Occupation
                  , NsdlOfflineAccount_CorrespondingBPID
                  , NsdlOfflineAccount_FirstHolderName
                  , NsdlOfflineAccount_FirstHolderFatherHusbandName
                  , NsdlOfflineAccount_SecondHolderName
                  , NsdlOfflineAccount_SecondHolderFatherHusbandName
                  , NsdlOfflineAccount_ThirdHolderName
                  , NsdlOfflineAccount_ThirdHolderFatherHusbandName
                  , NsdlOfflineAccount_AddressPreference
                  , NsdlOfflineAccount_FirstHolderPAN
                  , NsdlOfflineAccount_SecondHolderPAN
                  , NsdlOfflineAccount_ThirdHolderPAN
                  , NsdlOfflineAccount_NomineeGaurdianIndicator
                  , NsdlOfflineAccount_NomineeGaurdianName
                  , NsdlOfflineAccount_NomineeMinorIndicator
                  , NsdlOfflineAccount_MinorNomineeGaurdianName
                  , NsdlOfflineAccount_DOBMinor
                  , NsdlOfflineAccount_DOBMinorNominee
                  , NsdlOfflineAccount_StandingInstruction
                  , NsdlOfflineAccount_BankID
                  , NsdlOfflineAccount_BankAccountType
                  , NsdlOfflineAccount_BenBankAccountNumber
                  , NsdlOfflineAccount_RBIReference
                  , NsdlOfflineAccount_RBIApprovalDate
                  , NsdlOfflineAccount_SEBIRegn
                  , NsdlOfflineAccount_TaxDeductionStatus
                  , NsdlOfflineAccount_LocalAddPresent
                  , NsdlOfflineAccount_BankAddPresent
                  , NsdlOfflineAccount_NomGaurdAddPresent
                  , NsdlOfflineAccount_MinorNomGaurdAddPresent
                  , NsdlOfflineAccount_FornCorrsAddPresent
                  , NsdlOfflineAccount_FirstHolderAuthSignatoriesN
                  , NsdlOfflineAccount_SecondHolderAuthSignatoriesN
                  , NsdlOfflineAccount_ThirdHolderAuthSignatoriesN
                  , NsdlOfflineAccount_SenderReference1
                  , NsdlOfflineAccount_SenderReference2
                  , NsdlOfflineAccount_FirstHolderPOAMappingN
                  , NsdlOfflineAccount_FirstHolderEmail
                  , NsdlOfflineAccount_FirstHolderMobile
                  , NsdlOfflineAccount_FirstHolderSMSFacility
                  , NsdlOfflineAccount_FirstHolderAuthFlag
                  , NsdlOfflineAccount_FirstHolderPANFlag
                  , NsdlOfflineAccount_SecondHolderPOAMappingN
                  , NsdlOfflineAccount_SecondHolderEmail
                  , NsdlOfflineAccount_SecondHolderMobile
                  , NsdlOfflineAccount_SecondHolderSMSFacility
                  , NsdlOfflineAccount_SecondHolderAuthFlag
                  , NsdlOfflineAccount_SecondHolderPANFlag
                  , NsdlOfflineAccount_ThirdHolderPOAMappingN
                  , NsdlOfflineAccount_ThirdHolderEmail
                  , NsdlOfflineAccount_ThirdHolderMobile
                  , NsdlOfflineAccount_ThirdHolderSMSFacility
                  , NsdlOfflineAccount_ThirdHolderAuthFlag
                  , NsdlOfflineAccount_ThirdHolderPANFlag
                  , NsdlOfflineAccount_CommodityFlag
                  , NsdlOfflineAccount_AuthFlag
                  , NsdlOfflineAccount_FirstHolderNoNominationFlag
                  );
        // The name becomes the row element name when datatemp is written back, and ReadXml infers
        // it as the table name on the next read.
        datatemp.Tables[0].TableName = "NsdlOfflineAccount";
    }
    /// <summary>
    /// Adds the current entry as the first row of a new file. createXMLFileStructure must run first
    /// on the same Tableau, because a table without columns rejects the values.
    /// </summary>
    public void addRowsToDataTable()
    {
        //First Table Add contents   
        DataRowCollection drc = Tableau.Rows;

        // The values go in by position, so their order must match the column order of
        // createXMLFileStructure.
        drc.Add(NsdlOfflineAccount_FinYear
                  , NsdlOfflineAccount_CompanyID
                  , NsdlOfflineAccount_DPID
                  , NsdlOfflineAccount_BranchID
                  , NsdlOfflineAccount_SendBranchAsRef1
                  , NsdlOfflineAccount_GroupID
                  , NsdlOfflineAccount_SendGroupAsRef2
                  , NsdlOfflineAccount_AccountCategory
                  , NsdlOfflineAccount_BeneficiarySubType
                  , NsdlOfflineAccount_ShortName
                  , NsdlOfflineAccount_Occupation
                  , NsdlOfflineAccount_CorrespondingBPID
                  , NsdlOfflineAccount_FirstHolderName
                  , NsdlOfflineAccount_FirstHolderFatherHusbandName
                  , NsdlOfflineAccount_SecondHolderName
                  , NsdlOfflineAccount_SecondHolderFatherHusbandName
                  , NsdlOfflineAccount_ThirdHolderName
                  , NsdlOfflineAccount_ThirdHolderFatherHusbandName
                  , NsdlOfflineAccount_AddressPreference
                  , NsdlOfflineAccount_FirstHolderPAN
                  , NsdlOfflineAccount_SecondHolderPAN
                  , NsdlOfflineAccount_ThirdHolderPAN
                  , NsdlOfflineAccount_NomineeGaurdianIndicator
                  , NsdlOfflineAccount_NomineeGaurdianName
                  , NsdlOfflineAccount_NomineeMinorIndicator
                  , NsdlOfflineAccount_MinorNomineeGaurdianName
                  , NsdlOfflineAccount_DOBMinor
                  , NsdlOfflineAccount_DOBMinorNominee
                  , NsdlOfflineAccount_StandingInstruction
                  , NsdlOfflineAccount_BankID
                  , NsdlOfflineAccount_BankAccountType
                  , NsdlOfflineAccount_BenBankAccountNumber
                  , NsdlOfflineAccount_RBIReference
                  , NsdlOfflineAccount_RBIApprovalDate
                  , NsdlOfflineAccount_SEBIRegn
                  , NsdlOfflineAccount_TaxDeductionStatus
                  , NsdlOfflineAccount_LocalAddPresent
                  , NsdlOfflineAccount_BankAddPresent
                  , NsdlOfflineAccount_NomGaurdAddPresent
                  , NsdlOfflineAccount_MinorNomGaurdAddPresent
                  , NsdlOfflineAccount_FornCorrsAddPresent
                  , NsdlOfflineAccount_FirstHolderAuthSignatoriesN
                  , NsdlOfflineAccount_SecondHolderAuthSignatoriesN
                  , NsdlOfflineAccount_ThirdHolderAuthSignatoriesN
                  , NsdlOfflineAccount_SenderReference1
                  , NsdlOfflineAccount_SenderReference2
                  , NsdlOfflineAccount_FirstHolderPOAMappingN
                  , NsdlOfflineAccount_FirstHolderEmail
                  , NsdlOfflineAccount_FirstHolderMobile
                  , NsdlOfflineAccount_FirstHolderSMSFacility
                  , NsdlOfflineAccount_FirstHolderAuthFlag
                  , NsdlOfflineAccount_FirstHolderPANFlag
                  , NsdlOfflineAccount_SecondHolderPOAMappingN
                  , NsdlOfflineAccount_SecondHolderEmail
                  , NsdlOfflineAccount_SecondHolderMobile
                  , NsdlOfflineAccount_SecondHolderSMSFacility
                  , NsdlOfflineAccount_SecondHolderAuthFlag
                  , NsdlOfflineAccount_SecondHolderPANFlag
                  , NsdlOfflineAccount_ThirdHolderPOAMappingN
                  , NsdlOfflineAccount_ThirdHolderEmail
                  , NsdlOfflineAccount_ThirdHolderMobile
                  , NsdlOfflineAccount_ThirdHolderSMSFacility
                  , NsdlOfflineAccount_ThirdHolderAuthFlag
                  , NsdlOfflineAccount_ThirdHolderPANFlag
                  , NsdlOfflineAccount_CommodityFlag
                  , NsdlOfflineAccount_AuthFlag
                  , NsdlOfflineAccount_FirstHolderNoNominationFlag
                  );
        // Tableau was the first table added to ds in AddDataToXMLFile, so this renames Tableau
        // itself from its default name.
        ds.Tables[0].TableName = "NsdlOfflineAccount";
    }

    /// <summary>
    /// Fills the two lookup lists from the static-data table, each filtered by its field name and
    /// ordered by description, and puts a "--Select--" entry with value "0" on top.
    /// </summary>
    public void DDLBind()
    {
        // The first column joins the type and subtype codes as text with " - ", so type 1 with
        // subtype 2 gives "1 - 2".
        string[,] strGetDetails = oDBEngine.GetFieldValue("master_nsdlstaticdatacode", "CAST(nsdlstaticdata_TypeCode AS varchar) +' - '+ CAST(nsdlstaticdata_SubTypeCode AS varchar ) as a,nsdlstaticdata_Description", "nsdlstaticdata_fieldName = 'Beneficiary Type / Sub type'", 2, "nsdlstaticdata_Description");
        oDBEngine.AddDataToDropDownList(strGetDetails, BeneficiaryTypeSubtype);
        // Inserted after the bind so it stays at index 0, the index that ResetFormControlValues
        // later selects.
        BeneficiaryTypeSubtype.Items.Insert(0, new ListItem("--Select--", "0"));


        // Both selected columns are the description, so an occupation's text and its code are the
        // same string.
        strGetDetails = oDBEngine.GetFieldValue("master_nsdlstaticdatacode", "nsdlstaticdata_Description as a,nsdlstaticdata_Description", "nsdlstaticdata_fieldName = 'Occupation'", 2, "nsdlstaticdata_Description");
        oDBEngine.AddDataToDropDownList(strGetDetails, Occupation);
        Occupation.Items.Insert(0, new ListItem("--Select--", "0"));
    }

    /// <summary>
    /// Rebinds GroupType from the distinct group types, clearing its items first so that repeated
    /// calls do not stack duplicates.
    /// </summary>
    public void groupBind()
    {
        dtGroupFrom = Fetch_GroupType();
        GroupType.Items.Clear();
        if (dtGroupFrom.Rows.Count > 0)
        {
            GroupType.DataSource = dtGroupFrom;
            GroupType.TextField = "d";
            GroupType.ValueField = "gpm_type";
            // The text and value fields hold the same column under two aliases, so each item's
            // text equals its value.
            GroupType.DataBind();
        }
        else
        {
            // With no rows the control is bound to null, which leaves it with no items.
            GroupType.DataSource = null;
            GroupType.DataBind();
        }
    }
    protected void GroupType_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

    }
    private DataTable Fetch_GroupType()
    {
        // Selects the distinct gpm_type twice, once as d and once under its own name, with no
        // filter and ordered by gpm_type.
        return oDBEngine.GetDataTable("tbl_master_groupMaster", "distinct gpm_type as d,  gpm_type ", null, "gpm_type");
    }
    /// <summary>
    /// The base PreInit step, which raises the page's PreInit event, runs only on a first request
    /// whose id query value is ADD; on postbacks and for other ids it is not called.
    /// </summary>
    protected override void OnPreInit(EventArgs e)
    {
        if (!IsPostBack)
            if (Request.QueryString["id"] == "ADD")
            {
                base.OnPreInit(e);
            }
    }
    /// <summary>
    /// Runs before the button handlers on a postback, so the file path they use is set here.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every request, including the signed-out one below.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");

        // With no signed-in user the page only signs the browser off; the rest reads userid.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }

        // The path is relative to this page's folder and has no separator after the user id, so
        // user 42 gets "../Documents/42offlineClient.xml".
        OfflineClient_XMLPATH = "../Documents/" + HttpContext.Current.Session["userid"].ToString() + "offlineClient.xml";
        // Each lookup box calls a client script as the user types; the IDs that are saved come
        // from the hidden fields, not from these boxes.
        GroupID.Attributes.Add("onkeyup", "CallAjaxGroupID(this,'SearchGroupID',event)");
        BranchID.Attributes.Add("onkeyup", "CallAjaxBranchID(this,'SearchBranchID',event)");
        BankID.Attributes.Add("onkeyup", "CallAjaxBankID(this,'SearchBankID',event)");
        SendGroupAsRef2.Attributes.Add("onClick", "setGroupRef()");
        SendBranchAsRef1.Attributes.Add("onClick", "setBranchRef()");
        AccountCategory.Attributes.Add("onChange", "setBPID(this.value)");
        AddressPreference.Attributes.Add("onChange", "AddrPref(this.value)");
        

        // The lists are filled only on the first request; on postbacks their items and selection
        // come back from view state.
        if (!IsPostBack)
        {
            DDLBind();
            groupBind();
        }
    }
    /// <summary>
    /// Only appends the entry to the user's XML file; nothing reaches the database until
    /// btnSaveDB_Click runs.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        AddDataToXMLFile();
    }

    public void clickMe()
    {
    }

    

    /// <summary>
    /// Clears the controls on the server only; the XML file and any rows already saved in it are
    /// left as they are.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        ResetFormControlValues(this);
    }
    /// <summary>
    /// Walks the control tree depth first. A control with children is only recursed into and is
    /// never reset itself, so only leaf controls are cleared.
    /// </summary>
    private void ResetFormControlValues(Control parent)
    {
        foreach (Control c in parent.Controls)
        {
            // Recurse into child controls
            if (c.Controls.Count > 0)
            {
                ResetFormControlValues(c);
            }
            else
            {
                // The match is on the exact runtime type name, so derived types, hidden fields and
                // other controls, such as GroupType, keep their values.
                switch (c.GetType().ToString())
                {
                    case "System.Web.UI.WebControls.TextBox":
                        ((TextBox)c).Text = "";
                        break;
                    case "System.Web.UI.WebControls.CheckBox":
                        ((CheckBox)c).Checked = false;
                        break;
                    // Index 0 is the "--Select--" item on the lists that DDLBind fills.
                    case "System.Web.UI.WebControls.DropDownList":
                        ((DropDownList)c).SelectedIndex = 0;
                        break;
                    default:
                        break;
                } 
            }
        }
    }

    /// <summary>
    /// Used only when the file does not yet exist; its single table is the one written as the new
    /// file.
    /// </summary>
    DataSet ds = new DataSet();
    /// <summary>
    /// Replaced in AddDataToXMLFile by a table owned by ds, so the table created here never gets
    /// columns or rows.
    /// </summary>
    DataTable Tableau = new DataTable();
    /// <summary>
    /// Empty until Page_Load sets it for a signed-in user.
    /// </summary>
    public string OfflineClient_XMLPATH = string.Empty;

    /// <summary>
    /// One string per column, in column order. They start empty for each request and are filled
    /// from the form by AddDataToXMLFile before either row-adding method reads them.
    /// </summary>
    private string NsdlOfflineAccount_FinYear = string.Empty;
    private string NsdlOfflineAccount_CompanyID = string.Empty;
    private string NsdlOfflineAccount_DPID = string.Empty;
    private string NsdlOfflineAccount_BranchID = string.Empty;
    private string NsdlOfflineAccount_SendBranchAsRef1 = string.Empty;
    private string NsdlOfflineAccount_GroupID = string.Empty;
    private string NsdlOfflineAccount_SendGroupAsRef2 = string.Empty;
    private string NsdlOfflineAccount_AccountCategory = string.Empty;
    private string NsdlOfflineAccount_BeneficiarySubType = string.Empty;
    private string NsdlOfflineAccount_ShortName = string.Empty;
    private string NsdlOfflineAccount_Occupation = string.Empty;
    private string NsdlOfflineAccount_CorrespondingBPID = string.Empty;
    private string NsdlOfflineAccount_FirstHolderName = string.Empty;
    private string NsdlOfflineAccount_FirstHolderFatherHusbandName = string.Empty;
    private string NsdlOfflineAccount_SecondHolderName = string.Empty;
    private string NsdlOfflineAccount_SecondHolderFatherHusbandName = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderName = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderFatherHusbandName = string.Empty;
    private string NsdlOfflineAccount_AddressPreference = string.Empty;
    private string NsdlOfflineAccount_FirstHolderPAN = string.Empty;
    private string NsdlOfflineAccount_SecondHolderPAN = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderPAN = string.Empty;
    private string NsdlOfflineAccount_NomineeGaurdianIndicator = string.Empty;
    private string NsdlOfflineAccount_NomineeGaurdianName = string.Empty;
    private string NsdlOfflineAccount_NomineeMinorIndicator = string.Empty;
    private string NsdlOfflineAccount_MinorNomineeGaurdianName = string.Empty;
    private string NsdlOfflineAccount_DOBMinor = string.Empty;
    private string NsdlOfflineAccount_DOBMinorNominee = string.Empty;
    private string NsdlOfflineAccount_StandingInstruction = string.Empty;
    private string NsdlOfflineAccount_BankID = string.Empty;
    private string NsdlOfflineAccount_BankAccountType = string.Empty;
    private string NsdlOfflineAccount_BenBankAccountNumber = string.Empty;
    private string NsdlOfflineAccount_RBIReference = string.Empty;
    private string NsdlOfflineAccount_RBIApprovalDate = string.Empty;
    private string NsdlOfflineAccount_SEBIRegn = string.Empty;
    private string NsdlOfflineAccount_TaxDeductionStatus = string.Empty;
    private string NsdlOfflineAccount_LocalAddPresent = string.Empty;
    private string NsdlOfflineAccount_BankAddPresent = string.Empty;
    private string NsdlOfflineAccount_NomGaurdAddPresent = string.Empty;
    private string NsdlOfflineAccount_MinorNomGaurdAddPresent = string.Empty;
    private string NsdlOfflineAccount_FornCorrsAddPresent = string.Empty;
    private string NsdlOfflineAccount_FirstHolderAuthSignatoriesN = string.Empty;
    private string NsdlOfflineAccount_SecondHolderAuthSignatoriesN = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderAuthSignatoriesN = string.Empty;
    private string NsdlOfflineAccount_SenderReference1 = string.Empty;
    private string NsdlOfflineAccount_SenderReference2 = string.Empty;
    private string NsdlOfflineAccount_FirstHolderPOAMappingN = string.Empty;
    private string NsdlOfflineAccount_FirstHolderEmail = string.Empty;
    private string NsdlOfflineAccount_FirstHolderMobile = string.Empty;
    private string NsdlOfflineAccount_FirstHolderSMSFacility = string.Empty;
    private string NsdlOfflineAccount_FirstHolderAuthFlag = string.Empty;
    private string NsdlOfflineAccount_FirstHolderPANFlag = string.Empty;
    private string NsdlOfflineAccount_SecondHolderPOAMappingN = string.Empty;
    private string NsdlOfflineAccount_SecondHolderEmail = string.Empty;
    private string NsdlOfflineAccount_SecondHolderMobile = string.Empty;
    private string NsdlOfflineAccount_SecondHolderSMSFacility = string.Empty;
    private string NsdlOfflineAccount_SecondHolderAuthFlag = string.Empty;
    private string NsdlOfflineAccount_SecondHolderPANFlag = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderPOAMappingN = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderEmail = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderMobile = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderSMSFacility = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderAuthFlag = string.Empty;
    private string NsdlOfflineAccount_ThirdHolderPANFlag = string.Empty;
    private string NsdlOfflineAccount_CommodityFlag = string.Empty;
    private string NsdlOfflineAccount_AuthFlag = string.Empty;
    private string NsdlOfflineAccount_FirstHolderNoNominationFlag = string.Empty;

    /// <summary>
    /// Defines the string columns in the order the row values are passed and the order the XML
    /// elements are written. Reordering a column here without reordering both drc.Add calls shifts
    /// every later value into the wrong element.
    /// </summary>
    public void createXMLFileStructure()
    {
        //First Bind all the Column To Table
        Tableau.Columns.Add("NsdlOfflineAccount_FinYear", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_CompanyID", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_DPID", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_BranchID", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SendBranchAsRef1", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_GroupID", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SendGroupAsRef2", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_AccountCategory", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_BeneficiarySubType", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ShortName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_Occupation", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_CorrespondingBPID", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderFatherHusbandName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderFatherHusbandName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderFatherHusbandName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_AddressPreference", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderPAN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderPAN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderPAN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_NomineeGaurdianIndicator", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_NomineeGaurdianName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_NomineeMinorIndicator", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_MinorNomineeGaurdianName", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_DOBMinor", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_DOBMinorNominee", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_StandingInstruction", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_BankID", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_BankAccountType", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_BenBankAccountNumber", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_RBIReference", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_RBIApprovalDate", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SEBIRegn", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_TaxDeductionStatus", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_LocalAddPresent", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_BankAddPresent", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_NomGaurdAddPresent", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_MinorNomGaurdAddPresent", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FornCorrsAddPresent", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderAuthSignatoriesN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderAuthSignatoriesN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderAuthSignatoriesN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SenderReference1", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SenderReference2", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderPOAMappingN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderEmail", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderMobile", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderSMSFacility", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderAuthFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderPANFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderPOAMappingN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderEmail", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderMobile", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderSMSFacility", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderAuthFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_SecondHolderPANFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderPOAMappingN", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderEmail", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderMobile", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderSMSFacility", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderAuthFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_ThirdHolderPANFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_CommodityFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_AuthFlag", typeof(string));
        Tableau.Columns.Add("NsdlOfflineAccount_FirstHolderNoNominationFlag", typeof(string));
    }

    /// <summary>
    /// Takes a snapshot of the form and the session into the fields, then stores it as one row in
    /// the user's file. On the first save the row is written as a new file; later saves read the
    /// file, append the row and rewrite the whole file.
    /// </summary>
    private void AddDataToXMLFile()
    {   //Add this Tableau To Ds
        // Making Tableau a table of ds lets ds.WriteXml write it, and it makes it ds.Tables[0] for
        // the rename in addRowsToDataTable.
        Tableau = ds.Tables.Add();
        // If any of these three session keys is missing, ToString throws and no row is written.
        NsdlOfflineAccount_FinYear = HttpContext.Current.Session["LastFinYear"].ToString();
        NsdlOfflineAccount_CompanyID = HttpContext.Current.Session["LastCompany"].ToString();
        NsdlOfflineAccount_DPID = HttpContext.Current.Session["usersegid"].ToString();
        // The branch, group and bank IDs are read from hidden fields rather than from the typed
        // text.
        NsdlOfflineAccount_BranchID = HiddenBranchID.Value;
        // A checkbox is stored as "Y" when checked and "N" otherwise.
        NsdlOfflineAccount_SendBranchAsRef1 = SendBranchAsRef1.Checked == true ? "Y" : "N";
        NsdlOfflineAccount_GroupID = HiddenGroupID.Value;
        NsdlOfflineAccount_SendGroupAsRef2 = SendGroupAsRef2.Checked == true ? "Y" : "N";
        NsdlOfflineAccount_AccountCategory = AccountCategory.SelectedValue.ToString();
        // Text on a list control returns its selected value, so a list left on "--Select--" is
        // stored as "0".
        NsdlOfflineAccount_BeneficiarySubType = BeneficiaryTypeSubtype.Text;
         NsdlOfflineAccount_ShortName = ShortName.Text;
        NsdlOfflineAccount_Occupation = Occupation.Text;
        NsdlOfflineAccount_CorrespondingBPID = CorrespondingBPID.Text;
        NsdlOfflineAccount_FirstHolderName = FirstHolderName.Text;
        NsdlOfflineAccount_FirstHolderFatherHusbandName = FirstHolderFatherHusbandName.Text;
        NsdlOfflineAccount_SecondHolderName = SecondHolderName.Text;
        NsdlOfflineAccount_SecondHolderFatherHusbandName =  SecondHolderFatherHusbandName.Text;
        NsdlOfflineAccount_ThirdHolderName =  ThirdHolderName.Text ;
        NsdlOfflineAccount_ThirdHolderFatherHusbandName =  ThirdHolderFatherHusbandName .Text;
        // SelectedValue is an empty string when a list has no selection, so every stored value is
        // a string.
        NsdlOfflineAccount_AddressPreference = AddressPreference.SelectedValue.ToString();
        NsdlOfflineAccount_FirstHolderPAN = FirstHolderPAN.Text;
        NsdlOfflineAccount_SecondHolderPAN = SecondHolderPAN.Text;
        NsdlOfflineAccount_ThirdHolderPAN = ThirdHolderPAN.Text;
        NsdlOfflineAccount_NomineeGaurdianIndicator = NomineeGaurdianIndicator.SelectedValue.ToString();
        NsdlOfflineAccount_NomineeGaurdianName =  NomineeGaurdianName.Text;
        NsdlOfflineAccount_NomineeMinorIndicator = NomineeMinorIndicator.SelectedValue.ToString();
        NsdlOfflineAccount_MinorNomineeGaurdianName =  MinorNomineeGaurdianName.Text;
        NsdlOfflineAccount_DOBMinor =  DOBMinor.Text;
        NsdlOfflineAccount_DOBMinorNominee = DOBMinorNominee.Text;
        NsdlOfflineAccount_StandingInstruction = StandingInstruction.SelectedValue.ToString();
        NsdlOfflineAccount_BankID = HiddenBankID.Value;
        NsdlOfflineAccount_BankAccountType = BankAccountType.SelectedValue.ToString();
        NsdlOfflineAccount_BenBankAccountNumber =  BenBankAccountNumber.Text ;
        NsdlOfflineAccount_RBIReference =  RBIReference.Text ;
        NsdlOfflineAccount_RBIApprovalDate =  RBIApprovalDate .Text;
        NsdlOfflineAccount_SEBIRegn =  SEBIRegn.Text;
        NsdlOfflineAccount_TaxDeductionStatus =  TaxDeductionStatus.Text ;
        NsdlOfflineAccount_LocalAddPresent = LocalAddPresent.SelectedValue.ToString();
        NsdlOfflineAccount_BankAddPresent = BankAddPresent.SelectedValue.ToString();
        NsdlOfflineAccount_NomGaurdAddPresent = NomGaurdAddPresent.SelectedValue.ToString();
        NsdlOfflineAccount_MinorNomGaurdAddPresent = MinorNomGaurdAddPresent.SelectedValue.ToString();
        NsdlOfflineAccount_FornCorrsAddPresent = FornCorrsAddPresent.SelectedValue.ToString();
        NsdlOfflineAccount_FirstHolderAuthSignatoriesN =  FirstHolderAuthSignatoriesN.Text ;
        NsdlOfflineAccount_SecondHolderAuthSignatoriesN =  SecondHolderAuthSignatoriesN.Text;
        NsdlOfflineAccount_ThirdHolderAuthSignatoriesN =  ThirdHolderAuthSignatoriesN.Text;
        NsdlOfflineAccount_SenderReference1 =  SenderReference1.Text;
        NsdlOfflineAccount_SenderReference2 =  SenderReference2.Text;
        NsdlOfflineAccount_FirstHolderPOAMappingN =  FirstHolderPOAMappingN.Text;

        NsdlOfflineAccount_FirstHolderEmail =  FirstHolderEmail.Text;
        NsdlOfflineAccount_FirstHolderMobile =  FirstHolderMobile.Text ;
        NsdlOfflineAccount_FirstHolderSMSFacility = FirstHolderSMSFacility.SelectedValue.ToString();
        NsdlOfflineAccount_FirstHolderAuthFlag = FirstHolderAuthFlag.SelectedValue.ToString();
        NsdlOfflineAccount_FirstHolderPANFlag = FirstHolderPANFlag.SelectedValue.ToString();
        NsdlOfflineAccount_SecondHolderPOAMappingN =  SecondHolderPOAMappingN.Text;
        NsdlOfflineAccount_SecondHolderEmail =  SecondHolderEmail.Text;
        NsdlOfflineAccount_SecondHolderMobile =  SecondHolderMobile.Text;
        NsdlOfflineAccount_SecondHolderSMSFacility =  SecondHolderSMSFacility.SelectedValue.ToString();
        NsdlOfflineAccount_SecondHolderAuthFlag = SecondHolderAuthFlag.SelectedValue.ToString();
        NsdlOfflineAccount_SecondHolderPANFlag = SecondHolderPANFlag.SelectedValue.ToString();
        NsdlOfflineAccount_ThirdHolderPOAMappingN = ThirdHolderPOAMappingN.Text;
        NsdlOfflineAccount_ThirdHolderEmail =  ThirdHolderEmail.Text;
        NsdlOfflineAccount_ThirdHolderMobile = ThirdHolderMobile.Text;
        NsdlOfflineAccount_ThirdHolderSMSFacility = ThirdHolderSMSFacility.SelectedValue.ToString();
        NsdlOfflineAccount_ThirdHolderAuthFlag = ThirdHolderAuthFlag.SelectedValue.ToString();
        NsdlOfflineAccount_ThirdHolderPANFlag = ThirdHolderPANFlag.SelectedValue.ToString();
        NsdlOfflineAccount_CommodityFlag = CommodityFlag.SelectedValue.ToString();
        NsdlOfflineAccount_AuthFlag = AuthFlag.SelectedValue.ToString();
        NsdlOfflineAccount_FirstHolderNoNominationFlag = FirstHolderNoNominationFlag.SelectedValue.ToString();

        // Whether the file exists decides whether the table is built here or its columns come from
        // the existing file.
        if (System.IO.File.Exists(Server.MapPath(OfflineClient_XMLPATH)) == false)
        {
            // The columns are added before the row, and the row before the write; each step needs
            // the one before.
            createXMLFileStructure();
            addRowsToDataTable();
            ds.WriteXml(Server.MapPath(OfflineClient_XMLPATH));
            // After this read, datatemp holds the same single row that was just written.
            datatemp.ReadXml(Server.MapPath(OfflineClient_XMLPATH));
        }
        else
        {            
            // ReadXml infers the columns from the file's elements, and addRowsToDataSet then adds
            // the new row by position into them.
            datatemp.ReadXml(Server.MapPath(OfflineClient_XMLPATH));
            addRowsToDataSet();
            // The whole file is rewritten with all earlier rows plus the new one.
            datatemp.WriteXml(Server.MapPath(OfflineClient_XMLPATH));
        }

    }


    /// <summary>
    /// Sends every saved entry of the user as one XML document to the stored procedure, then
    /// removes the working file if the call reports affected rows.
    /// </summary>
    protected void btnSaveDB_Click(object sender, EventArgs e)
    {
        using (SqlConnection cn = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            if (cn.State == ConnectionState.Open)
            {
                cn.Close();
            }
            cn.Open();
            // The command runs as a stored procedure on the connection opened above.
            SqlCommand com = new SqlCommand("sp_Insert_Trans_NSDLOfflineAccont", cn);
            com.CommandType = CommandType.StoredProcedure;
            // The batch saved so far is loaded from the user's file, where one exists.
            if (File.Exists(Server.MapPath(OfflineClient_XMLPATH)))
                datatemp.ReadXml(Server.MapPath(OfflineClient_XMLPATH));
            // The segment and user come from the session; if either key is missing, ToString
            // throws before anything is sent.
            com.Parameters.AddWithValue("@dp", Session["usersegid"].ToString());
            // The document is the whole DataSet as XML, with one element per saved entry under the
            // table name NsdlOfflineAccount.
            com.Parameters.AddWithValue("@doc", datatemp.GetXml());
            com.Parameters.AddWithValue("@userid", Session["userid"].ToString());
            // Without a file nothing was read and datatemp has no tables, so the procedure is not
            // called and the user sees an alert instead.
            if (datatemp.Tables.Count == 0)
            {
                cn.Close();
                string strMessage = "No record exists.";
                System.Web.UI.ScriptManager.RegisterStartupScript(HttpContext.Current.Handler as System.Web.UI.Page, HttpContext.Current.GetType(), "di", "alert('" + strMessage + "');", true);
                return;
            }
            // ExecuteNonQuery returns the count of affected rows. If the procedure turns row
            // counts off, it returns -1 and the file is kept.
            int i = com.ExecuteNonQuery();
            cn.Close();
            if (i > 0)
            {
                // The file is cleared only after a call that reports affected rows, so a failed or
                // empty call leaves the batch in place for another try.
                if (File.Exists(Server.MapPath(OfflineClient_XMLPATH)))
                {
                    try
                    {
                        // The backup is the same path with "v" appended, for example
                        // "42offlineClient.xmlv". It is refreshed only when it already exists;
                        // none is created here.
                        if (File.Exists(Server.MapPath(OfflineClient_XMLPATH + "v")))
                        {
                            File.Delete(Server.MapPath(OfflineClient_XMLPATH + "v"));
                            File.Copy(Server.MapPath(OfflineClient_XMLPATH), Server.MapPath(OfflineClient_XMLPATH + "v"));
                        }
                    }
                    catch
                    {
                        // If refreshing the backup fails, it is tried once more from the working file,
                        // which is deleted after that.
                        if (File.Exists(Server.MapPath(OfflineClient_XMLPATH + "v")))
                        {
                            File.Delete(Server.MapPath(OfflineClient_XMLPATH + "v"));
                            File.Copy(Server.MapPath(OfflineClient_XMLPATH), Server.MapPath(OfflineClient_XMLPATH + "v"));
                        }
                        File.Delete(Server.MapPath(OfflineClient_XMLPATH));
                    }

                    // File.Delete does not throw for a missing file, so this runs even after the
                    // catch has already deleted the file.
                    File.Delete(Server.MapPath(OfflineClient_XMLPATH));
                }
                // Set only when the procedure reported affected rows.
                ViewState["RowAffected"] = "Record Successfully Inserted";
            }
        }
    }
}
