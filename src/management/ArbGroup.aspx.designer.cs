// Control fields of ArbGroup.aspx.
using System.Web.UI.WebControls;

public partial class management_ArbGroup
{
    protected SqlDataSource ArbGroupDataSource;
    protected DropDownList cmbExport;
    protected DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter exporter;
    protected DevExpress.Web.ASPxGridView.ASPxGridView GridArbGroup;
}
