// Control fields of frm_CdslBill.aspx.
using System.Web.UI.WebControls;

public partial class management_frm_CdslBill
{
    protected DevExpress.Web.ASPxEditors.ASPxComboBox cmb;
    protected DevExpress.Web.ASPxEditors.ASPxComboBox cmbMonth;
    protected DropDownList ddlBillOrder;
    protected DevExpress.Web.ASPxEditors.ASPxTextBox txtbillDate;
    protected DevExpress.Web.ASPxEditors.ASPxTextBox txtDueDate;
}
