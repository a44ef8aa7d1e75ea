/*
 * Shows the rows of Master_ArbGroup in a DevExpress grid, exports the grid in one of four formats
 * and deletes a group together with its Trans_ArbGroupMembers rows. Page_PreInit passes the
 * request URL to the page-access check before Page_Load sets the grid's select query and binds it.
 * Grid callbacks then change filtering and sorting and rebind, while row deletion runs through the
 * shared DBEngine.
 */
#region Using  NameSpaces
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxPivotGrid;
using DevExpress.Web.Data;
using BusinessLogicLayer;
#endregion Using  NameSpaces

public partial class management_ArbGroup : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);

    protected void Page_PreInit(object sender, EventArgs e)
    {
        String uri = HttpContext.Current.Request.Url.ToString();
        oDBEngine.Call_CheckPageaccessebility(uri);
    }
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SighOff", "<script>SignOff();</script>");
        }
        // Runs on every request, even when the SignOff script was just registered, so the grid
        // still binds for a missing session.
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "heightL", "<script>height();</script>");
        ArbGroupDataSource.SelectCommand = "SELECT ArbGroup_Name,ArbGroup_Code,ArbGroup_ID  from Master_ArbGroup order by ArbGroup_Code,ArbGroup_Name";
        GridArbGroup.DataBind();
    }
    protected void cmbExport_SelectedIndexChanged(object sender, EventArgs e)
    {
        // int.Parse throws if the selected value is not numeric, and any value other than 1 to 4
        // matches no case and writes nothing.
        int Filter = int.Parse(cmbExport.SelectedItem.Value.ToString());
        switch (Filter)
        {
            case 1:
                exporter.WritePdfToResponse();
                break;
            case 2:
                exporter.WriteXlsToResponse();
                break;
            case 3:
                exporter.WriteRtfToResponse();
                break;
            case 4:
                exporter.WriteCsvToResponse();
                break;
        }
    }
    protected void GridArbGroup_CustomCallback(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewCustomCallbackEventArgs e)
    {
        // Only "s" and "All" change settings, but every callback parameter clears the sort and
        // rebinds.
        if (e.Parameters.ToString() == "s")
        {
            GridArbGroup.Settings.ShowFilterRow = true;
        }
        else if (e.Parameters.ToString() == "All")
        {
            GridArbGroup.FilterExpression = string.Empty;
        }
        GridArbGroup.ClearSort();
        GridArbGroup.DataBind();
    }
    protected void GridArbGroup_RowDeleting(object sender, DevExpress.Web.Data.ASPxDataDeletingEventArgs e)
    {
        if (e.Keys["ArbGroup_ID"] != null && e.Keys["ArbGroup_ID"].ToString().Trim() != "")
        {
            string ID = e.Keys["ArbGroup_ID"].ToString().Replace("'", "''");
            // Members are keyed by group code rather than ID, so the code is looked up first and
            // then used for both deletes.
            string[,] records = oDBEngine.GetFieldValue("Master_ArbGroup", "ArbGroup_Code", "ArbGroup_ID='" + ID + "'", 1);
            string code = records[0, 0] == null ? records[0, 0] : records[0, 0].Replace("'", "''");
            oDBEngine.DeleteValue("Master_ArbGroup", " ArbGroup_Code='" + code + "'");
            oDBEngine.DeleteValue("Trans_ArbGroupMembers", " ArbGroupMembers_GroupCode='" + code + "'");
        }
    }

    protected void GridArbGroup_CustomJSProperties(object sender, ASPxGridViewClientJSPropertiesEventArgs e)
    {
        // Sets cpEND to "2" on the client-side grid object each time the grid renders.
        e.Properties["cpEND"] = "2";
    }
}
