<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ArbGroup.aspx.cs" Inherits="management_ArbGroup" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView" TagPrefix="dxwgv" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxGridView.Export" TagPrefix="dxwgv" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Arbitrage Groups</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function ShowFilter() { GridArbGroup.PerformCallback('s'); }
        function ShowAll() { GridArbGroup.PerformCallback('All'); }
        window.onload = function () { if (GridArbGroup.cpEND == '2') height(); };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>Arbitrage Groups</h3>
        <a href="javascript:ShowFilter()">Show Filter</a> | <a href="javascript:ShowAll()">All Records</a> |
        <asp:DropDownList ID="cmbExport" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbExport_SelectedIndexChanged">
            <asp:ListItem Value="0">Export to</asp:ListItem>
            <asp:ListItem Value="1">PDF</asp:ListItem>
            <asp:ListItem Value="2">XLS</asp:ListItem>
            <asp:ListItem Value="3">RTF</asp:ListItem>
            <asp:ListItem Value="4">CSV</asp:ListItem>
        </asp:DropDownList>
        <dxwgv:ASPxGridView ID="GridArbGroup" runat="server" DataSourceID="ArbGroupDataSource" KeyFieldName="ArbGroup_ID"
            OnCustomCallback="GridArbGroup_CustomCallback" OnRowDeleting="GridArbGroup_RowDeleting" OnCustomJSProperties="GridArbGroup_CustomJSProperties" />
        <dxwgv:ASPxGridViewExporter ID="exporter" runat="server" GridViewID="GridArbGroup" />
        <asp:SqlDataSource ID="ArbGroupDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>" />
    </form>
</body>
</html>
