<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frm_DematTransactionImport.aspx.cs" Inherits="management_frm_DematTransactionImport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Demat Transaction Import</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function notCdslAlert() { alert('The selected account is a CDSL account. Please select CDSL-DPC9.'); }
        function notNsdlAlert() { alert('The selected account is an NSDL account. Please select NSDL-Trn.'); }
        function notNsdlFileAlert() { alert('The selected file is not an NSDL transaction file.'); }
        function notCdslFileAlert() { alert('The selected file is not a CDSL DPC9 file.'); }
        function notDfrsFileAlert() { alert('The selected file is not a DFRS file.'); }
        function notRCBDLFileAlert() { alert('The selected file is not an RCBDL file.'); }
        function notARBDLFileAlert() { alert('The selected file is not an ARBDL file.'); }
        function importResult() {
            alert('File imported.\nRows inserted: <%= rows_inserted %>\nRows skipped: <%= rows_skipped %>\nTotal rows: <%= tot_rows %>');
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <h3>Demat Transaction Import</h3> <span id="lblToday"></span>
        <table>
            <tr><td>Account</td><td><asp:TextBox ID="txtAccName" runat="server" autocomplete="off" /><asp:TextBox ID="txtAccName_hidden" runat="server" style="display:none" /></td></tr>
            <tr><td>File Type</td><td><asp:DropDownList ID="cmbFileType" runat="server" /></td></tr>
            <tr><td>NSDL Version</td><td><asp:DropDownList ID="ddlVersion" runat="server">
                <asp:ListItem Value="7.1">7.1</asp:ListItem>
                <asp:ListItem Value="8.0">8.0</asp:ListItem>
            </asp:DropDownList></td></tr>
            <tr><td>File</td><td><asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
        </table>
        <asp:Button ID="btnImport" runat="server" Text="Import" OnClick="btnImport_Click" />
        <asp:Label ID="lblImportStatus" runat="server" ForeColor="Red" />
    </form>
</body>
</html>
