/*
 * Lets a signed-in user upload a demat transaction file of a chosen type, checks the file's first
 * line or name against that type, and passes the data to a stored procedure for import.
 * btnImport_Click saves the upload, copies it into the SaveCSVsql folder as path, and branches on
 * the selected type value. Some types are reshaped first: DPC9 records become comma rows, DFRS
 * loses its header line, and RCBDL is cut from fixed columns. ImportFile fills the shared
 * InputName/InputType/InputValue arrays and reports from the first returned row. Fields such as
 * path, uid, FileName, FICSV and the header values must be set before ImportFile runs.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

public partial class management_frm_DematTransactionImport : System.Web.UI.Page
{
    /// <summary>
    /// Parallel parameter arrays: slot i of each holds the name, type code and value of one
    /// procedure parameter. ImportFile uses slots 0 to 7 at most.
    /// </summary>
    public string[] InputName = new string[10];
    public string[] InputType = new string[10];
    public string[] InputValue = new string[10];
    string FilePath;
    public string FileName;
    /// <summary>
    /// UploadPath is the saved upload. path is the copy in the SaveCSVsql folder whose location is
    /// passed to the procedures.
    /// </summary>
    string UploadPath;
    string path;
    string uid;
    DataTable dt;
    /// <summary>
    /// Collects descriptions that ImportCDSL_DPC9 sees as "New Description Format: ". Being static,
    /// one value is shared by every instance of the page. ImportCDSL_DPC9 resets it to empty when
    /// it starts.
    /// </summary>
    static string cannotParse;

    FileInfo FICSV;
    string fileLine;
    /// <summary>
    /// Position of the first '~' in the upload's first line. Some branches reuse it for the
    /// position of the first ','.
    /// </summary>
    int indx;
    string[] lineSplit;
    string checkDpId, checkBenId;
    string BenAccountNumber;
    //for TransactionRecord
    string dpId, isin, settlementId;
    /// <summary>
    /// DFRS header values taken from the first line in btnImport_Click and passed to
    /// sp_Import_DFRSTransactions.
    /// </summary>
    string dfrsTmCode, dfrsTransDate, dfrsRefNo;
    /// <summary>
    /// Comma rows built by ImportCDSL_DPC9, one per kept credit record, then written to path.
    /// </summary>
    System.Text.StringBuilder FileContentTransction = new System.Text.StringBuilder();

    /// <summary>
    /// Filled from the first result row in ImportFile. rows_skipped and tot_rows are only set for
    /// the trn types listed there.
    /// </summary>
    public string rows_inserted,rows_skipped,tot_rows;
    public string trn_type;



    /// <summary>
    /// RCBDL header values read by ImportRCBDL from line indexes 3 and 4 and passed to
    /// sp_Import_RCBDLTransactions.
    /// </summary>
    string rcbdlTransDate, settNum;
    string RcbdlTmCode;
    System.Text.StringBuilder strRcbdl = new System.Text.StringBuilder();
    string scripCode, scripName, strQty, DP;



    /// <summary>
    /// Eight characters taken from column 33 of the third line of a Speed-e file. They are sent as
    /// the cmbpid parameter.
    /// </summary>
    string CmbpID;

    DBEngine oDBEngine = new DBEngine(string.Empty);
    /// <summary>
    /// Checks page access for the requested URL before the page's controls are built.
    /// </summary>
    protected void Page_PreInit(object sender, EventArgs e)
    {
        string url = System.Web.HttpContext.Current.Request.Url.ToString();
        oDBEngine.Call_CheckPageaccessebility(url);
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // With no user id in session, the SignOff script is registered, but the rest of Page_Load
        // still runs.
        if (System.Web.HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "SignOff", "<script>SignOff();</script>");
        }
        if (!this.ClientScript.IsStartupScriptRegistered("Today"))
            ClientScript.RegisterStartupScript(typeof(System.Web.UI.Page), "Today", "<script>PageLoad();</script>");

        // Only on first load, because list items added here are kept across postbacks, and a
        // second Insert would duplicate them.
        if (!IsPostBack)
        {
            txtAccName.Attributes.Add("onkeyup", "CallAjax(this,'DPAccounts',event)");
            txtAccName.Focus();
            FileTypeBind();
        }
    }

    /// <summary>
    /// Three file types are always offered. A fourth, and for segment "4" a fifth, depends on
    /// ExchangeSegmentID. For segment "1", a GS_NSEPAYOUT value of "2" adds CADT (value 7); any
    /// other value, or no row, adds DFRS (value 4). For segment "4", RCBDL (5) and ARBDL (6) go at
    /// positions 3 and 4.
    /// </summary>
    private void FileTypeBind()
    {
        DataTable dtNsePayout = oDBEngine.GetDataTable("Config_GlobalSettings", "GlobalSettings_Value","GlobalSettings_SegmentID='"+Session["usersegid"].ToString().Trim()+"' and GlobalSettings_Name='GS_NSEPAYOUT'");
        cmbFileType.Items.Insert(0, new ListItem("NSDL-Trn", "1"));
        cmbFileType.Items.Insert(1, new ListItem("CDSL-DPC9", "2"));
        cmbFileType.Items.Insert(2, new ListItem("Spead-e", "3"));
        if (System.Web.HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "1")
        {
            if (dtNsePayout.Rows.Count > 0)
            {
                if (dtNsePayout.Rows[0][0].ToString().Trim() == "2")
                {
                    cmbFileType.Items.Insert(3, new ListItem("CADT/Delivery", "7"));
                }
                else
                {
                    cmbFileType.Items.Insert(3, new ListItem("DFRS/Delivery", "4"));
                }
            }
            else
            {
                cmbFileType.Items.Insert(3, new ListItem("DFRS/Delivery", "4"));
            }
        }
        if (System.Web.HttpContext.Current.Session["ExchangeSegmentID"].ToString() == "4")
        {
            cmbFileType.Items.Insert(3, new ListItem("RCBDL", "5"));
            cmbFileType.Items.Insert(4, new ListItem("ARBDL", "6"));
        }
    }

    /// <summary>
    /// Validates the account for types 1 and 2, saves the upload, checks the content against the
    /// selected type, and runs the matching import. Both saved copies are deleted at the end,
    /// whatever branch ran.
    /// </summary>
    protected void btnImport_Click(object sender, EventArgs e)
    {
        
        lblImportStatus.Text = "";
        if (cmbFileType.SelectedItem.Value == "1" || cmbFileType.SelectedItem.Value == "2")
        {
            if (txtAccName.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "NoAcc", "<script>alert('Please enter AccountID.');</script>");
                txtAccName.Focus();
                return;
            }
            if (txtAccName.Text.Trim() != "")
            {
                int val;
                // The hidden field holds "first~second". If the first part parses as an integer,
                // only type 2 is allowed; otherwise only type 1 is. For example,
                // "12345678~00001234" passes TryParse, while "AB123456~00001234" does not.
                bool success = int.TryParse(txtAccName_hidden.Text.Trim().Split('~')[0],out val); //if success then DP. if fail then Acc num
                if (success && cmbFileType.SelectedItem.Value != "2")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "NotCDSL", "<script>notCdslAlert();</script>");
                    return;
                }
                else if(!success && cmbFileType.SelectedItem.Value != "1")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "NotNSDL", "<script>notNsdlAlert();</script>");
                    return;
                }
            }
        }
        
        
        if (FileUpload1.HasFile)
        {
            FilePath = Path.GetFullPath(FileUpload1.PostedFile.FileName);
            FileName = Path.GetFileName(FileUpload1.PostedFile.FileName);
            // The upload is saved under a random name with no extension, so no upload can be served
            // as a script, and concurrent uploads of the same file never share a copy.
            UploadPath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));
            FileUpload1.PostedFile.SaveAs(UploadPath);
            // RCBDL (5) gets no copy here, because ImportRCBDL writes its own comma file into
            // SaveCSVsql.
            if (cmbFileType.SelectedItem.Value != "5")
            {
                // Same random file name, placed in the SaveCSVsql folder. This is the path handed
                // to the procedures.
                path = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], Path.GetFileName(UploadPath));
                File.Copy(UploadPath, path, true);
            }
            uid = Session["userid"].ToString();
            FICSV = new FileInfo(UploadPath);
            // Only the first line is read here, to learn whether it contains '~'. Each type's
            // check below starts from that result.
            using (StreamReader sr = new StreamReader(FICSV.ToString()))
            {
                fileLine = sr.ReadLine();
                indx = fileLine.IndexOf('~');
            }
           
            #region NSDL Transaction File
            if (cmbFileType.SelectedItem.Value == "1")
            {

                // A type 1 file is accepted only when its first line contains neither '~' nor ','.
                if (indx != -1)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notNsdlFile", "<script>notNsdlFileAlert();</script>");
                }
                else
                {
                    indx = fileLine.IndexOf(',');
                    if (indx!= -1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "notNsdlFile", "<script>notNsdlFileAlert();</script>");
                    }
                    else
                    {
                        ImportFile(path);
                    }
                }
            }
            #endregion
            #region CDSL DPC9
            else if (cmbFileType.SelectedItem.Value == "2")
            {

                // A DPC9 file must be '~'-separated. The third field's first 8 characters are the
                // DP id and the next 8 the account id. For example, "1234567800001234" gives
                // "12345678" and "00001234", and each must equal its part of the hidden field.
                if (indx == -1)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notCdslFile", "<script>notCdslFileAlert();</script>");
                }
                else
                {
                    checkDpId = fileLine.Split('~')[2].Substring(0, 8);
                    checkBenId = fileLine.Split('~')[2].Substring(8, 8);

                    if (checkDpId != txtAccName_hidden.Text.Trim().Split('~')[0])
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "notCdslDp", "<script>alert('DPID of selected Account and DPID of selected file does not match. File is not being imported.');</script>");
                    }
                    else if (checkBenId != txtAccName_hidden.Text.Trim().Split('~')[1])
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "notCdslBen", "<script>alert('AccountID of selected Account and AccountID of selected file does not match. File is not being imported.');</script>");
                    }
                    else
                    {
                        ImportCDSL_DPC9();
                    }
                }
            }
            #endregion
            #region DFRS
            else if (cmbFileType.SelectedItem.Value == "4")
            {
                // DFRS must be comma-separated with no '~', and its second field must be "DFRS" or
                // "Src".
                if (indx != -1)
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notDfrsFile", "<script>notDfrsFileAlert();</script>");
                }
                else if (indx == -1)
                {
                    indx = fileLine.IndexOf(',');
                    if (indx == -1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "notDfrsFile", "<script>notDfrsFileAlert();</script>");
                    }
                    else
                    {
                        if (fileLine.Split(',')[1] != "DFRS" && fileLine.Split(',')[1] != "Src")
                        {
                            Page.ClientScript.RegisterStartupScript(this.GetType(), "notDfrsFile", "<script>notDfrsFileAlert();</script>");
                        }
                        else
                        {
                            // Zero-based fields 3, 4 and 6 of the header line become the tm code,
                            // transaction date and reference number parameters.
                            dfrsTmCode = fileLine.Split(',')[3].Trim();
                            dfrsTransDate = fileLine.Split(',')[4].Trim();
                            dfrsRefNo = fileLine.Split(',')[6].Trim();


                            // Rebuilds the upload without its first line, with each remaining line
                            // trimmed, so the procedure reads only data rows.
                            System.Text.StringBuilder s = new System.Text.StringBuilder();
                            string t;
                            using (StreamReader streamReader = new StreamReader(File.OpenRead(UploadPath)))
                            {
                                streamReader.ReadLine();
                                while ((t = streamReader.ReadLine()) != null)
                                {
                                    s.AppendLine(t.Trim());
                                }
                            }
                            // The file is deleted before writing because File.OpenWrite does not
                            // truncate. Shorter new content would otherwise leave old bytes at the
                            // end.
                            if (File.Exists(UploadPath))
                            {
                                File.Delete(UploadPath);
                            }
                            using (StreamWriter writer = new StreamWriter(File.OpenWrite(UploadPath)))
                            {
                                writer.Write(s);
                            }
                            // Overwrites the copy made earlier, so path now holds the headerless
                            // data.
                            File.Copy(UploadPath, path, true);
                            ImportFile(path);
                        }
                    }
                }
            }
            #endregion
            #region RCBDL
            else if (cmbFileType.SelectedItem.Value == "5")
            {
                // RCBDL and ARBDL are recognised only by the uploaded file's own name prefix, not
                // its content.
                if (!FileName.StartsWith("RCBDL"))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notRCBDL", "<script>notRCBDLFileAlert();</script>");
                }
                else
                {
                    ImportRCBDL();
                }
            }
            #endregion
            #region ARBDL
            else if (cmbFileType.SelectedItem.Value == "6")
            {
                if (!FileName.StartsWith("ARBDL"))
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "notARBDL", "<script>notARBDLFileAlert();</script>");
                }
                else
                {
                    path = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], Path.GetFileName(UploadPath));
                    File.Copy(UploadPath, path, true);
                    ImportFile(path);
                }
            }
            #endregion
            #region CADT/DECO3
            else if (cmbFileType.SelectedItem.Value == "7")
            {
                // CADT is imported with no content or name check.
                path = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], Path.GetFileName(UploadPath));
                File.Copy(UploadPath, path, true);
                ImportFile(path);
            }
            #endregion
            #region Speed-e
            else if (cmbFileType.SelectedItem.Value == "3")
            {
                // Speed-e has no content check before ImportSpeed_E.
                ImportSpeed_E();
            }
            #endregion
            // Runs after every branch, including those where a check rejected the file. This also
            // removes the file ImportRCBDL wrote, since it reassigns path.
            if (File.Exists(path))
            { File.Delete(path); }
            if (File.Exists(UploadPath))
            { File.Delete(UploadPath); }

         

        }
        else
        {
            lblImportStatus.Text = "Please select a file to import...";
        }

    }

    /// <summary>
    /// Does nothing unless a user id is in session. Slots 0 to 2 (file path, original name, user
    /// id) are common to every type; the type-specific parameters start at slot 3. Every parameter
    /// uses type code "V".
    /// </summary>
    protected void ImportFile(string filePath)
    {
        if ((Session["userid"] != null))
        {
            ClearArray();
            string[] DBnames;
            // Splits the hidden account field into its DP id and account id parts. Only types 1, 2
            // and 3 read it.
            DBnames = txtAccName_hidden.Text.Split('~');
            InputName[0] = "file_path";
            InputName[1] = "file_name";
            InputName[2] = "userid";
            InputType[0] = "V";
            InputType[1] = "V";
            InputType[2] = "V";
            InputValue[0] = filePath;
            InputValue[1] = FileName;
            InputValue[2] = uid;

            if (cmbFileType.SelectedItem.Value == "1" || cmbFileType.SelectedItem.Value == "2")
            {
                InputName[3] = "dpid";
                InputName[4] = "benid";
                InputType[3] = "V";
                InputType[4] = "V";
                InputValue[3] = DBnames[0];
                InputValue[4] = DBnames[1];
            }
            try
            {
                // Type 1 adds the selected version in slot 5, after dpid and benid in slots 3 and
                // 4.
                if (cmbFileType.SelectedItem.Value == "1")
                {
                    InputName[5] = "version";
                    InputType[5] = "V";
                    InputValue[5] = ddlVersion.SelectedValue;
                    dt = SQLProcedures.SelectProcedureArr("sp_Import_NsdlDematTransactions1", InputName, InputType, InputValue);
                }
                else if (cmbFileType.SelectedItem.Value == "3")
                {
                    // Type 3 overwrites slots 3 to 5 so cmbpid comes first. ImportSpeed_E must
                    // have set CmbpID before this call.
                    InputName[3] = "cmbpid";
                    InputName[4] = "dpid";
                    InputName[5] = "benid";
                    InputType[3] = "V";
                    InputType[4] = "V";
                    InputType[5] = "V";
                    InputValue[3] = CmbpID;
                    InputValue[4] = DBnames[0];
                    InputValue[5] = DBnames[1];
                    dt = SQLProcedures.SelectProcedureArr("sp_Import_SpeedeDematTransactions", InputName, InputType, InputValue);
                }
                else if (cmbFileType.SelectedItem.Value == "2")
                {
                    // Type 2 uses only slots 0 to 4, set above.
                    dt = SQLProcedures.SelectProcedureArr("sp_Import_CDSLDematTransactions", InputName, InputType, InputValue);
                }
                else if (cmbFileType.SelectedItem.Value == "4")
                {
                    // Types 4 to 7 fill slots from index 3 onward with their own values, from
                    // header fields or from session.
                    InputName[3] = "tmCode";
                    InputName[4] = "transdate";
                    InputName[5] = "refno";
                    InputName[6] = "compid";
                    InputName[7] = "segid";
                    InputType[3] = "V";
                    InputType[4] = "V";
                    InputType[5] = "V";
                    InputType[6] = "V";
                    InputType[7] = "V";
                    InputValue[3] = dfrsTmCode;
                    InputValue[4] = dfrsTransDate;
                    InputValue[5] = dfrsRefNo;
                    InputValue[6] = System.Web.HttpContext.Current.Session["LastCompany"].ToString();
                    InputValue[7] = Session["usersegid"].ToString();
                    dt = SQLProcedures.SelectProcedureArr("sp_Import_DFRSTransactions", InputName, InputType, InputValue);
                }
                else if (cmbFileType.SelectedItem.Value == "5")
                {
                    InputName[3] = "tmCode";
                    InputName[4] = "transdate_param";
                    InputName[5] = "settnum";
                    InputName[6] = "compid";
                    InputName[7] = "segid";
                    InputType[3] = "V";
                    InputType[4] = "V";
                    InputType[5] = "V";
                    InputType[6] = "V";
                    InputType[7] = "V";
                    InputValue[3] = RcbdlTmCode;
                    InputValue[4] = rcbdlTransDate;
                    InputValue[5] = settNum;
                    InputValue[6] = System.Web.HttpContext.Current.Session["LastCompany"].ToString();
                    InputValue[7] = Session["usersegid"].ToString();
                    dt = SQLProcedures.SelectProcedureArr("sp_Import_RCBDLTransactions", InputName, InputType, InputValue);
                }
                else if (cmbFileType.SelectedItem.Value == "6")
                {
                    InputName[3] = "compid";
                    InputName[4] = "segid";
                    InputType[3] = "V";
                    InputType[4] = "V";
                    InputValue[3] = System.Web.HttpContext.Current.Session["LastCompany"].ToString();
                    InputValue[4] = Session["usersegid"].ToString();
                    dt = SQLProcedures.SelectProcedureArr("[Import_ARBDL]", InputName, InputType, InputValue);

                }
                else if (cmbFileType.SelectedItem.Value == "7")
                {
                    InputName[3] = "compid";
                    InputName[4] = "segid";
                    InputName[5] = "FinYear";
                    InputType[3] = "V";
                    InputType[4] = "V";
                    InputType[5] = "V";
                    InputValue[3] = System.Web.HttpContext.Current.Session["LastCompany"].ToString();
                    InputValue[4] = Session["usersegid"].ToString();
                    InputValue[5] = Session["LastFinYear"].ToString().Trim();
                    dt = SQLProcedures.SelectProcedureArr("[Import_CADT]", InputName, InputType, InputValue);
                }
                #region Informing that file has imported
                // The first column of the first row carries the status. If the procedure returns
                // no row, Rows[0] throws and the catch below shows that message.
                if (dt.Rows[0][0].ToString() == "Imported")
                {
                    trn_type = dt.Rows[0]["TrnType"].ToString();
                    rows_inserted = dt.Rows[0]["rows_inserted"].ToString();

                    // Only these four trn types read rows_skipped and the "tot_tows" column. For
                    // other types those fields keep whatever value they already had.
                    if (trn_type == "NSDLTrn" || trn_type == "CDSLDPC9" || trn_type == "Speede" || trn_type == "ARBDL")
                    {
                        rows_skipped = dt.Rows[0]["rows_skipped"].ToString();
                        tot_rows = dt.Rows[0]["tot_tows"].ToString();
                    }
                    lblImportStatus.Text = "";
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "Imported", "<script>importResult();</script>");
                }
                else if (dt.Rows[0][0].ToString().StartsWith("InvalidTmCode"))
                {
                    lblImportStatus.Text = "";
                    // The returned status text is placed into the alert exactly as the procedure
                    // sent it.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "InvalidTmCode", "<script>alert('" + dt.Rows[0][0].ToString() + "');</script>");
                }
                else if (dt.Rows[0][0].ToString().StartsWith("Invalid. You selected"))
                {
                    lblImportStatus.Text = "";
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "InvalidVersion", "<script>alert('" + dt.Rows[0][0].ToString() + "');</script>");
                }
                else if (dt.Rows[0][0].ToString().StartsWith("Incorrect File Format"))
                {
                    lblImportStatus.Text = "";
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "InvalidVersion", "<script>alert('" + dt.Rows[0][0].ToString() + "');</script>");
                }

                else
                {
                    // Any status not matched above is reported as a failed import of the uploaded
                    // file name.
                    lblImportStatus.Text = "File " + FileName + " has not been Imported.";
                }
                #endregion

            }
            catch (Exception ex)
            {
                lblImportStatus.Text = ex.Message;
            }
            
        }

    }



    /// <summary>
    /// Clears Length - 1 items, so indices 0 to 8 are cleared and index 9 is left alone. ImportFile
    /// never uses index 9.
    /// </summary>
    protected void ClearArray()
    {
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }

    /// <summary>
    /// Reads the whole DPC9 upload and sorts records by their first '~' field. "01" sets the DP id
    /// and account, "02" sets the ISIN and optional settlement id, and "04" is a transaction. Only
    /// credit ("C") transactions whose description does not start with "NSCCL" become comma rows
    /// for the import.
    /// </summary>
    protected void ImportCDSL_DPC9()
    {
        cannotParse = string.Empty; 
        TransctionDescription td = new TransctionDescription();
        if (cmbFileType.SelectedItem.Value == "2")
        {
            using (StreamReader sr = new StreamReader(FICSV.ToString()))
            {
                string template;
                while ((fileLine = sr.ReadLine()) != null)
                {
                    lineSplit = fileLine.Split('~');
                    if (lineSplit[0] == "01")
                    {
                        dpId = lineSplit[1];
                        BenAccountNumber = lineSplit[2];
                    }
                    else if (lineSplit[0] == "02")
                    {
                        isin = lineSplit[1];
                        // A "02" record with exactly four fields carries a settlement id.
                        // Otherwise the settlement id is empty.
                        if (lineSplit.Length == 4)
                        { settlementId = lineSplit[3]; }
                        else
                        { settlementId = ""; }
                    }
                    else if (lineSplit[0] == "04")
                    {
                        // Substring(0, 5) needs a description of at least five characters.
                        if (lineSplit[3] == "C" && lineSplit[2].Substring(0, 5) != "NSCCL")
                        {
                            #region CREDIT TRANSACTION
                            // The parsed description is appended as the row's trailing columns.
                            // Unparsed or new-format descriptions become ten commas, so the row
                            // keeps the same column count.
                            template = td.Description(lineSplit[2]);
                            // "Not Parse: " is 11 characters long, so Length > 10 guarantees
                            // Substring(0, 11) is in range. Likewise, Length > 23 covers the
                            // 24-character "New Description Format: ".
                            if (template.Length > 10)
                            {

                                if (template.Substring(0, 11) == "Not Parse: ")
                                {
                                    template = ",,,,,,,,,,";
                                }
                            }
                            if (template.Length > 23)
                            {
                                if (template.Substring(0, 24) == "New Description Format: ")
                                {
                                    cannotParse += template + "<br>";
                                    template = ",,,,,,,,,,";
                                }
                            }
                            

                            // Row layout: the account's first 8 characters as the DP id, the next
                            // 8 as the account id, then the ISIN, field 6, field 1, the
                            // description, "C", field 4, and the parsed description columns. This
                            // output uses isin but not settlementId.
                            FileContentTransction.Append(BenAccountNumber.Substring(0, 8) + "," + BenAccountNumber.Substring(8, 8) + "," + isin + "," + lineSplit[6] + "," + lineSplit[1] + "," + lineSplit[2] + "," + lineSplit[3] + "," + lineSplit[4] + "," + template + "\n");
                            #endregion
                        }
                    }
                }
            }
            // With no kept credit rows, nothing is written and ImportFile is not called, so no
            // import result is shown.
            if (FileContentTransction.Length > 0)
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.Write(FileContentTransction);
                    sw.Close();
                }
                ImportFile(path);
            }
        }
    }

    /// <summary>
    /// Scans to the line at index 2 and takes 8 characters from column 33 as CmbpID. It then
    /// imports the unchanged copy at path. If the file has fewer than three lines, CmbpID stays
    /// unset.
    /// </summary>
    protected void ImportSpeed_E()
    {
           int lineNumber = 0;
            using (StreamReader sr = new StreamReader(FICSV.ToString()))
            {
                while ((fileLine = sr.ReadLine()) != null)
                {
                    if(lineNumber==2)
                    {
                        CmbpID=fileLine.Substring(33,8);
                        break;
                    }
                    lineNumber++;
                }
            }
            ImportFile(path); 
    }

    #region for RCBDL
    /// <summary>
    /// Parses a fixed-width RCBDL report. At line index 3, the first 10 characters give the date,
    /// and settNum joins 4 characters at column 47 with 3 at column 85 (for example "ABCD" and
    /// "123" give "ABCD123"). At index 4, 4 characters from column 19 give the tm code. From index
    /// 8 on, a line is a detail row only when its first 6 characters are numeric.
    /// </summary>
    protected void ImportRCBDL()
    {
        int lineNumber = 0;
        using (StreamReader sr = new StreamReader(FICSV.ToString()))
        {
            while ((fileLine = sr.ReadLine()) != null)
            {
                if (lineNumber == 3)
                {
                    rcbdlTransDate = fileLine.Substring(0,10);
                    settNum = fileLine.Substring(47, 4) + fileLine.Substring(85, 3);
                }
                if (lineNumber == 4)
                {
                    RcbdlTmCode = fileLine.Substring(19, 4);
                }
                if (lineNumber > 7)
                {
                    // An empty line gives an empty code, which IsNumeric rejects, so blank lines
                    // are skipped.
                    scripCode = (fileLine != String.Empty)?fileLine.Substring(0,6):String.Empty;
                    if (IsNumeric(scripCode))
                    {
                        // Fixed columns are: ISIN of 12 characters at 7, name of 20 at 20,
                        // quantity of 13 at 56, and DP of 4 at 74. Name and quantity are trimmed.
                        isin = fileLine.Substring(7, 12);
                        scripName = fileLine.Substring(20, 20).Trim();
                        strQty = fileLine.Substring(56, 13).Trim();
                        DP = fileLine.Substring(74, 4);
                        strRcbdl.Append(scripCode + "," + isin + "," + scripName + "," + strQty + "," + DP +"\n");
                    }
                }
                lineNumber++;
            }
        }
        if (strRcbdl.Length > 0)
        {
            // The output name is the original name plus "_" plus the user id. For example,
            // "RCBDL01.txt" with uid "42" becomes "RCBDL01_42.txt".
            path = Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], Path.GetFileNameWithoutExtension(FileName) + "_" + uid + Path.GetExtension(FileName));
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.Write(strRcbdl);
                    sw.Close();
                }
                ImportFile(path);
            }
        }
    }
    /// <summary>
    /// Uses double.TryParse with the current culture, so "001234" counts as numeric and "ABC123"
    /// does not.
    /// </summary>
    protected bool IsNumeric(string str)
    {
        double num;
        return double.TryParse(str, out num);
    } 
    #endregion
}
