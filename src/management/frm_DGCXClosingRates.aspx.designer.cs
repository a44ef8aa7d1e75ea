// Control fields of frm_DGCXClosingRates.aspx.
using System.Web.UI.WebControls;

public partial class management_frm_DGCXClosingRates
{
    protected Button BtnSave;
    protected HiddenField hdfname;
    protected FileUpload MarketStatsSelectFile;
}
