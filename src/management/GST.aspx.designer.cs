// Control fields of GST.aspx.
using System.Web.UI.WebControls;

public partial class management_GST
{
    protected SqlDataSource AccessDataSourceaccount;
    protected SqlDataSource AccessDataSourceSubAcc;
    protected Button Button1;
    protected DropDownList cmbcharge;
    protected DevExpress.Web.ASPxEditors.ASPxDateEdit Dateedit;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox ddlcmpname;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox ddlrmainacc;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox ddlrsubacc;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox ddlsegment;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox ddlunracc;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox ddlunrsubacc;
    protected HiddenField hdType;
    protected Label lbl6;
    protected TextBox txtCGSTrate;
    protected TextBox txtGroup;
    protected TextBox txtGroup_hidden;
    protected TextBox txtIGSTrate;
    protected TextBox txtSGSTrate;
    protected TextBox txtUTT;
}
