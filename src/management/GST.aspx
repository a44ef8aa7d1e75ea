<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GST.aspx.cs" Inherits="management_GST" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>GST Configuration</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function show(id, on) { document.getElementById(id).style.display = on ? '' : 'none'; }
        function Valueseg(seg) { if (seg == '3') show('trGroup', false); }
        function displaysubclient() { show('trRSub', true); }
        function displaysubclientnot() { show('trRSub', false); }
        function displayGST() { show('trUnRSub', true); }
        function displayGSTnot() { show('trUnRSub', false); }
        function textValidation() {
            if (document.getElementById('Dateedit').value == '') { alert('Please select the applicable date.'); return false; }
            if (document.getElementById('hdType').value != '3' && document.getElementById('txtGroup_hidden').value == '') { alert('Please select a charge group.'); return false; }
            return true;
        }
        function winclose() {
            if (window.opener) { window.opener.location.reload(); window.close(); }
            else document.getElementById('lblSaved').innerHTML = 'Saved.';
        }
        function ALERT(text) { alert('GST is already configured for this charge group from this date.'); }
        function ReceiveServerData(rv, context) {
            var part = rv.split('~');
            if (part[0] == 'AccRel') {
                if (part[1] == 'Y') ddlrsubacc.PerformCallback(ddlrmainacc.GetValue()); else displaysubclientnot();
            } else if (part[0] == 'AccUnRel') {
                if (part[1] == 'Y') ddlunrsubacc.PerformCallback(ddlunracc.GetValue()); else displayGSTnot();
            } else if (part[0] == 'Segment' && part[1] == 'N') {
                alert('No segment is set up for this company.');
            }
        }
        window.onload = function () {
            if (document.getElementById('ddlrsubacc_I').options.length > 1) displaysubclient();
            if (document.getElementById('ddlunrsubacc_I').options.length > 1) displayGST();
            document.getElementById('ddlrmainacc_I').onchange = function () { document.getElementById('ddlrmainacc').value = this.value; CallServer('AccRel~' + this.value, ''); };
            document.getElementById('ddlunracc_I').onchange = function () { document.getElementById('ddlunracc').value = this.value; CallServer('AccUnRel~' + this.value, ''); };
            CallServer('Segment~' + ddlcmpname.GetValue(), '');
        };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>GST Configuration</h3>
        <table>
            <tr><td>Company</td><td><dxe:ASPxComboBox ID="ddlcmpname" runat="server" DataSourceID="CompanyDataSource" TextField="cmp_Name" ValueField="cmp_internalId" /></td></tr>
            <tr><td>Segment</td><td><dxe:ASPxComboBox ID="ddlsegment" runat="server" DataSourceID="SegmentDataSource" TextField="Segment" ValueField="exch_internalId" /></td></tr>
            <tr id="trGroup"><td><asp:Label ID="lbl6" runat="server" Text="Charge Group" /></td>
                <td><asp:TextBox ID="txtGroup" runat="server" autocomplete="off" /><asp:TextBox ID="txtGroup_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td>Applicable From</td><td><dxe:ASPxDateEdit ID="Dateedit" runat="server" /></td></tr>
            <tr><td>CGST %</td><td><asp:TextBox ID="txtCGSTrate" runat="server" /></td></tr>
            <tr><td>SGST %</td><td><asp:TextBox ID="txtSGSTrate" runat="server" /></td></tr>
            <tr><td>IGST %</td><td><asp:TextBox ID="txtIGSTrate" runat="server" /></td></tr>
            <tr><td>UTT %</td><td><asp:TextBox ID="txtUTT" runat="server" /></td></tr>
            <tr><td>Charge To</td><td><asp:DropDownList ID="cmbcharge" runat="server">
                <asp:ListItem Value="C">Client</asp:ListItem>
                <asp:ListItem Value="B">Broker</asp:ListItem>
            </asp:DropDownList></td></tr>
            <tr><td>Realised Account</td><td><dxe:ASPxComboBox ID="ddlrmainacc" runat="server" DataSourceID="AccessDataSourceaccount" TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" /></td></tr>
            <tr id="trRSub" style="display:none"><td>Realised Sub Account</td><td><dxe:ASPxComboBox ID="ddlrsubacc" runat="server" DataSourceID="AccessDataSourceSubAcc" TextField="SubAccount_Name" ValueField="SubAccount_Code" OnCallback="ddlrsubacc_Callback" /></td></tr>
            <tr><td>Unrealised Account</td><td><dxe:ASPxComboBox ID="ddlunracc" runat="server" DataSourceID="AccessDataSourceaccount" TextField="MainAccount_Name" ValueField="MainAccount_AccountCode" /></td></tr>
            <tr id="trUnRSub" style="display:none"><td>Unrealised Sub Account</td><td><dxe:ASPxComboBox ID="ddlunrsubacc" runat="server" DataSourceID="AccessDataSourceSubAcc" TextField="SubAccount_Name" ValueField="SubAccount_Code" OnCallback="ddlunrsubacc_Callback" /></td></tr>
        </table>
        <asp:HiddenField ID="hdType" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" />
        <span id="lblSaved"></span>
        <asp:SqlDataSource ID="CompanyDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="SELECT cmp_internalId, cmp_Name FROM tbl_master_company" />
        <asp:SqlDataSource ID="SegmentDataSource" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="SELECT exch_internalId, isnull((select exh_shortName from tbl_master_Exchange where exh_cntId=exch_exchId)+'-'+exch_segmentId,exch_membershiptype) AS Segment FROM tbl_master_companyExchange" />
        <asp:SqlDataSource ID="AccessDataSourceaccount" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="SELECT MainAccount_Name,MainAccount_AccountCode FROM [Master_MainAccount]" />
        <asp:SqlDataSource ID="AccessDataSourceSubAcc" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="SELECT SubAccount_Code, SubAccount_Name FROM Master_SubAccount WHERE SubAccount_MainAcReferenceID=@MainAccount">
            <SelectParameters><asp:Parameter Name="MainAccount" Type="String" /></SelectParameters>
        </asp:SqlDataSource>
    </form>
</body>
</html>
