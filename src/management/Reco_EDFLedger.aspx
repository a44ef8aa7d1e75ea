<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Reco_EDFLedger.aspx.cs" Inherits="management_Reco_EDFLedger" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>EDF Ledger Reconciliation</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Panel ID="Panelmain" runat="server">
            <h3>EDF Ledger Reconciliation</h3>
            <asp:FileUpload ID="OFDSelectFile" runat="server" />
            <asp:Button ID="BtnSave" runat="server" Text="Generate" OnClick="BtnGenerate_Click" />
            <asp:HiddenField ID="hdnPath" runat="server" />
            <asp:HiddenField ID="hdnFileName" runat="server" />
            <br /><asp:Label ID="importstatus" runat="server" ForeColor="Red" />
        </asp:Panel>
    </form>
</body>
</html>
