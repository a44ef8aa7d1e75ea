/*
 * Imports a closing-rates file that the user uploads. BtnSave_Click saves the upload under a
 * random name, copies it to a second configured folder, and passes that copy's path, a module name
 * and the user id to the Import_DGCXClosingRates procedure. It then deletes both copies and shows
 * an alert. On any exception it deletes whatever copies exist and alerts the exception message.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;


public partial class management_frm_DGCXClosingRates : System.Web.UI.Page
{

    /// <summary>
    /// These are parallel arrays: index i holds one procedure parameter's name, type code and
    /// value.
    /// </summary>
    public string[] InputName = new string[20];
    public string[] InputType = new string[20];
    public string[] InputValue = new string[20];
    public string[] InputName1 = new string[20];
    public string[] InputType1 = new string[20];
    public string[] InputValue1 = new string[20];
    DataTable dt1 = new DataTable();
    private string FilePath = "";
    System.IO.FileInfo FICSV;
    private string TableName;
    private string t1;
    System.IO.FileInfo securitytxt;
    string[] lineSplit;
    private string BenAccountNumber;
    private string dpId;
    private string date;
    private string isin;
    private string settlementId;
    DBEngine oDBEngine = new DBEngine(string.Empty);
    string path;
    static string path1;
    string FileName;
    static string s;
    static string pathHolding;
    static string pathRemat;
    static string time;
    static string cannotParse;
    protected void Page_PreInit(object sender, EventArgs e)
    {
        string pagename = HttpContext.Current.Request.Url.ToString();
        this.oDBEngine.Call_CheckPageaccessebility(pagename);
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
    }
    protected void BtnSave_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty or missing upload has zero length and only raises the "cannot be blank"
            // alert.
            if (MarketStatsSelectFile.FileContent.Length != 0)
            {

                path = string.Empty;
                path1 = string.Empty;
                FileName = string.Empty;
                s = string.Empty;
                time = string.Empty;
                cannotParse = string.Empty;
                // The client's file name is kept only for display in hdfname; the stored copies
                // never use it.
                FilePath = System.IO.Path.GetFullPath(MarketStatsSelectFile.PostedFile.FileName);
                FileName = System.IO.Path.GetFileName(FilePath);
                hdfname.Value = FileName;
                // The upload is saved under a random name with no extension, so no upload can be served
                // as a script, and concurrent uploads of the same file never share a copy.
                var savedPath = Server.MapPath(ConfigurationManager.AppSettings["SaveCSV"].ToString() + Guid.NewGuid().ToString("N"));
                MarketStatsSelectFile.PostedFile.SaveAs(savedPath);
                // The second copy has the same random name, placed in the folder from SaveCSVsql,
                // and this path is the one the procedure receives.
                path = System.IO.Path.Combine(ConfigurationManager.AppSettings["SaveCSVsql"], System.IO.Path.GetFileName(savedPath));
                FICSV = new System.IO.FileInfo(savedPath);

                // Overwrite is on, so an existing file with that name is replaced instead of
                // throwing.
                System.IO.File.Copy(savedPath, path, true);

                ClearArray();


                InputName[0] = "Module";
                InputName[1] = "FilePath";
                InputName[2] = "ModifyUser";

                InputType[0] = "V";
                InputType[1] = "V";
                InputType[2] = "I";

                InputValue[0] = "DGCXClosingRates";
                InputValue[1] = path.ToString().Trim();
                InputValue[2] = Session["userid"].ToString();

                // The copies are deleted only after the procedure returns, because it reads the
                // file from this path.
                SQLProcedures.SelectProcedureArr("Import_DGCXClosingRates", InputName, InputType, InputValue);

                if (File.Exists(savedPath))
                {
                    File.Delete(savedPath);
                }

                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Import Successfully!');</script>");

            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('Selected File Cannot Be Blank!');</script>");
            }

        }
        catch (Exception ex)
        {
            // FICSV stays null if the exception came before it was set. File.Exists returns false
            // for a null or empty path, so these checks skip missing copies.
            if (FICSV != null && File.Exists(FICSV.FullName))
            {
                File.Delete(FICSV.FullName);
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            // The message is JavaScript-encoded so that quotes or line breaks in it cannot end the
            // alert string.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "PageScript", "<script language='javascript'>alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "');</script>");
        }
    }
    public void ClearArray()
    {
        // Array.Clear with Length - 1 resets every entry except the last. With 20 entries that is
        // indexes 0 to 18, which covers the three parameters filled here.
        Array.Clear(InputName, 0, InputName.Length - 1);
        Array.Clear(InputType, 0, InputType.Length - 1);
        Array.Clear(InputValue, 0, InputValue.Length - 1);
    }
}
