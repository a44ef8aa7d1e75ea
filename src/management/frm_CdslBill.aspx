<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frm_CdslBill.aspx.cs" Inherits="management_frm_CdslBill" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>CDSL Bill</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        // Generate: check working days (0); on '40' check DP price days (3); on '50' generate (1).
        function Generate() { cmb.PerformCallback('0'); }
        function Delete() { if (confirm('Delete the bill of ' + cmbMonth.GetValue() + '?')) cmb.PerformCallback('2'); }
        window.onload = function () {
            var result = cmb.cpretValue;
            if (result == '40') cmb.PerformCallback('3');
            else if (result == '50') cmb.PerformCallback('1');
            else if (result) {
                if (result.indexOf('30') == 0) result = 'Please import DP prices of these dates.\n' + result.substring(2);
                document.getElementById('lblResult').innerText = result;
                alert(result);
            }
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>CDSL Bill Generation</h3> <span id="lblToday"></span>
        <table>
            <tr><td>Month</td><td><dxe:ASPxComboBox ID="cmbMonth" runat="server">
                <Items>
                    <dxe:ListEditItem Text="Jan" Value="Jan" /><dxe:ListEditItem Text="Feb" Value="Feb" /><dxe:ListEditItem Text="Mar" Value="Mar" />
                    <dxe:ListEditItem Text="Apr" Value="Apr" /><dxe:ListEditItem Text="May" Value="May" /><dxe:ListEditItem Text="Jun" Value="Jun" />
                    <dxe:ListEditItem Text="Jul" Value="Jul" /><dxe:ListEditItem Text="Aug" Value="Aug" /><dxe:ListEditItem Text="Sep" Value="Sep" />
                    <dxe:ListEditItem Text="Oct" Value="Oct" /><dxe:ListEditItem Text="Nov" Value="Nov" /><dxe:ListEditItem Text="Dec" Value="Dec" />
                </Items>
            </dxe:ASPxComboBox></td></tr>
            <tr><td>Bill Date</td><td><dxe:ASPxTextBox ID="txtbillDate" runat="server" /></td></tr>
            <tr><td>Due Date</td><td><dxe:ASPxTextBox ID="txtDueDate" runat="server" /></td></tr>
            <tr><td>Bill Order</td><td><asp:DropDownList ID="ddlBillOrder" runat="server">
                <asp:ListItem Value="1">Account Code</asp:ListItem>
                <asp:ListItem Value="2">Account Name</asp:ListItem>
            </asp:DropDownList></td></tr>
        </table>
        <input type="button" value="Generate" onclick="Generate()" />
        <input type="button" value="Delete" onclick="Delete()" />
        <dxe:ASPxComboBox ID="cmb" runat="server" style="display:none" OnCallback="cmb_Callback" OnCustomJSProperties="cmb_CustomJSProperties" />
        <pre id="lblResult"></pre>
    </form>
</body>
</html>
