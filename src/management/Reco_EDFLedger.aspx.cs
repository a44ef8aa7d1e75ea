/*
 * Handles an uploaded EDF file for reconciliation: the page saves the upload, copies it to a
 * folder for the database, and runs a stored procedure that reads the copy. The procedure's first
 * result set is written to an Excel file under the Documents folder, with header lines naming the
 * date, the user, the chosen file and the company. Session values for the user, company and
 * segment must be set before the Generate button is clicked. Both file copies are deleted after
 * the procedure runs, or when any step throws.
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
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView.Export;
using DevExpress.Web.ASPxGridView;
using System.Data.SqlClient;


public partial class management_Reco_EDFLedger : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected Label importstatus;
    protected FileUpload OFDSelectFile;
    protected Button BtnSave;
    protected HiddenField hdnPath;
    protected HiddenField hdnFileName;
    protected Panel Panelmain;
    protected HtmlForm form1;

    DBEngine oDBEngine = new DBEngine(string.Empty);
   
    protected void Page_PreInit(object sender, EventArgs e)
    {
        string url = HttpContext.Current.Request.Url.ToString();
        // Runs on every request before the page loads, and passes the full request URL to the
        // database engine object.
        oDBEngine.Call_CheckPageaccessebility(url);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // With no user in session the page still renders, but the client is told to call SignOff
        // when it loads.
        if (HttpContext.Current.Session["userid"] == null)
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
        }
        Page.ClientScript.RegisterStartupScript(GetType(), "heightL", "<script>height();</script>");
    }
    protected void BtnGenerate_Click(object sender, EventArgs e)
    {
         string FileFullPath = null, FileFullPathsql = null;
         try
         {
            DataTable CsvData = new DataTable();
            DataTable Csvsucessdetails = new DataTable();
            DataTable companydetails = new DataTable();
            DataTable uploadeddetails = new DataTable();
            string FPath = "";
            string Filname = null;

            Filname = Path.GetFileName(OFDSelectFile.PostedFile.FileName);
            hdnFileName.Value = Filname.ToString();
            // The upload is stored under a new GUID with no extension, so two users uploading
            // files with the same name never overwrite each other.
            FileFullPath = Server.MapPath(System.Configuration.ConfigurationManager.AppSettings.Get("SaveCSV").ToString() + Guid.NewGuid().ToString("N"));
            OFDSelectFile.PostedFile.SaveAs(FileFullPath);
            FileInfo fileinfo = new FileInfo(FileFullPath);
            string FilePathsql = System.Configuration.ConfigurationManager.AppSettings.Get("SaveCSVsql");
            // The copy keeps the saved file's random name and changes only the folder.
            FileFullPathsql = Path.Combine(FilePathsql, fileinfo.Name);
            // The procedure reads the file from the path in SaveCSVsql, so the copy must exist
            // there before the call; it takes the saved copy's random name, so concurrent uploads
            // never share it.
            File.Copy(FileFullPath, FileFullPathsql, true);

            File.AppendAllText(FileFullPathsql, "");

            string segmentid = Session["userlastsegment"].ToString();
            // Every session value is read with ToString, so a missing value throws
            // NullReferenceException; the catch shows it and deletes both copies.
            string Excelsegmentid = HttpContext.Current.Session["usersegid"].ToString().Trim();
            hdnPath.Value = FileFullPathsql;
            importstatus.Text = "";
            if (Session["userid"] != null)
            { 
                // Single quotes are doubled because the value is placed inside a SQL string
                // literal. If no row matches, Rows[0] throws and the catch handles it.
                companydetails = oDBEngine.GetDataTable("tbl_master_company", "cmp_Name", " cmp_internalId='" + Session["LastCompany"].ToString().Replace("'", "''") + "'");
                uploadeddetails = oDBEngine.GetDataTable("tbl_master_user", "user_name", " user_id='" + Session["userid"].ToString().Replace("'", "''") + "'");
                string DownloadBy = "Download By: " + uploadeddetails.Rows[0][0].ToString();
                string DownloadDate = oDBEngine.GetDate(113).ToString();
                // Colons and spaces are removed from the date text so it can be used in the export
                // file name.
                string FileDate = DownloadDate.Replace(":", "");
                FileDate = FileDate.Replace(" ", "");
                string ExportFileName = "EDFReco_" + FileDate;
                FPath = "~/Documents/";
                // These four lines are passed to the exporter as header details for the sheet.
                string[] strDetails = {"Download On: " + DownloadDate, DownloadBy,
                 "File Selected : " + Filname,
                companydetails.Rows[0][0].ToString()};
                DataSet Ds = new DataSet();
                using (SqlConnection sqlCon = new SqlConnection(System.Configuration.ConfigurationManager.AppSettings["DBConnectionDefault"]))
                {
                    using (SqlDataAdapter dad = new SqlDataAdapter("Import_EDF_FinBalances", sqlCon))
                    {
                        dad.SelectCommand.Parameters.AddWithValue("@FilePath", FileFullPathsql.ToString().Trim());
                        dad.SelectCommand.Parameters.AddWithValue("@ModifyUser", Session["userid"].ToString()); 
                        dad.SelectCommand.Parameters.AddWithValue("@ExcSegmt", Excelsegmentid);
                        dad.SelectCommand.Parameters.AddWithValue("@CompanyID", Session["LastCompany"].ToString());

                        dad.SelectCommand.CommandType = CommandType.StoredProcedure;
                        // A timeout of zero makes the command wait with no limit, since the import
                        // may run for a long time.
                        dad.SelectCommand.CommandTimeout = 0;

                        if (sqlCon.State == ConnectionState.Closed) sqlCon.Open();
                        Ds.Reset();
                        dad.Fill(Ds);
                        // Only the first result set is used; if the procedure returns none,
                        // Tables[0] throws and the catch runs.
                        CsvData = Ds.Tables[0];
                        Csvsucessdetails = CsvData.Copy();
                        // AcceptChanges marks every copied row as Unchanged before the table is
                        // handed to the exporter.
                        Csvsucessdetails.AcceptChanges();

                        // Both copies are deleted once Fill succeeds; if anything throws, the catch
                        // block deletes them.
                        if (File.Exists(FileFullPath))
                            File.Delete(FileFullPath);

                        if (File.Exists(FileFullPathsql))
                            File.Delete(FileFullPathsql);

                        GenericExcelExport Export = new GenericExcelExport();
                        if (Csvsucessdetails.Rows.Count > 0)
                        {
                            // The three arrays each hold eleven entries, matched by position, and
                            // they are passed together to ExportToExcel.
                            string[] strHide = { "V", "V", "V", "I", "D", "I", "D", "I", "D", "I", "D" };
                            string[] strSize = { "30", "30", "30", "30", "30,2", "30", "30,2", "30", "30,2", "30", "30,2" };
                            string[] strheaderSize = { "16", "16", "16", "20", "20", "20", "20", "20", "20", "20", "20" };
                            Export.ExportToExcel(strHide, strSize, strheaderSize, Csvsucessdetails, Server.MapPath(FPath), "2007", ExportFileName, strDetails, null);
                        }
                        else
                            importstatus.Text = "No records found!!";
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The message is shown together with a retry hint, joined by a br tag.
            importstatus.Text = ex.Message.ToString() + "<br>";
            importstatus.Text = importstatus.Text + "Error Generating. Please try again";
            // File.Exists returns false for a null path, so a failure before the paths are set
            // skips these deletes.
            if (File.Exists(FileFullPath))
                File.Delete(FileFullPath);
            if (File.Exists(FileFullPathsql))
                File.Delete(FileFullPathsql);
        }
    }

}
