// Control fields of frm_DematTransactionImport.aspx.
using System.Web.UI.WebControls;

public partial class management_frm_DematTransactionImport
{
    protected Button btnImport;
    protected DropDownList cmbFileType;
    protected DropDownList ddlVersion;
    protected FileUpload FileUpload1;
    protected Label lblImportStatus;
    protected TextBox txtAccName;
    protected TextBox txtAccName_hidden;
}
