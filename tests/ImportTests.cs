/*
 * These tests check two upload pages: the closing rates import and the EDF ledger reconcile. The
 * import must store rates and report blank or mistyped files in alerts. The reconcile must return
 * an xlsx workbook that is also saved under src/Documents. Its shared strings, cells and styles
 * are read straight from the zip. Otherwise the page must say no records were found or name the
 * bad field count.
 */
using System.IO.Compression;
using Xunit;

[Collection("site")]
public class ImportTests
{
    readonly SiteFixture site;
    public ImportTests(SiteFixture site) { this.site = site; }

    [Fact]
    public void ClosingRatesFileIsImportedAndABlankOneRefused()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/frm_DGCXClosingRates.aspx");
        Assert.Contains("alert('Import Successfully!')", b.Upload("MarketStatsSelectFile", "closing.csv", ("BtnSave", "Import")).Html);
        // The stored rate is found by symbol, module and modifying user 1.
        Assert.Equal(2045.5m, site.Scalar("select ClosingRates_Rate from Trans_ClosingRates where ClosingRates_Symbol='GOLD' and ClosingRates_Module='DGCXClosingRates' and ClosingRates_ModifyUser=1"));
        Assert.Contains("alert('Selected File Cannot Be Blank!')", b.Upload("MarketStatsSelectFile", "", ("BtnSave", "Import")).Html);
        // A file of another kind fails at numeric conversion, and the database's conversion
        // message must reach the alert.
        Assert.Contains("alert('Error converting data type varchar to numeric.", b.Upload("MarketStatsSelectFile", "dfrs.csv", ("BtnSave", "Import")).Html);
    }

    [Fact]
    public void EdfLedgerReconcileIsSentAsAWorkbookOrSaysNoRecords()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/Reco_EDFLedger.aspx");
        b.Upload("OFDSelectFile", "edf.csv", ("BtnSave", "Generate"));
        Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", b.Response.Content.Headers.ContentType.MediaType);
        string name = b.Response.Content.Headers.ContentDisposition.FileName;
        Assert.StartsWith("EDFReco_", name);
        Assert.True(File.Exists(Path.Combine(SiteFixture.Root, "src", "Documents", name)));
        // An xlsx file is a zip archive, so its parts are read by their paths inside it with no
        // spreadsheet library.
        using var book = new ZipArchive(new MemoryStream(b.Body));
        string Part(string path) => new StreamReader(book.GetEntry(path).Open()).ReadToEnd();
        var strings = Part("xl/sharedStrings.xml");
        Assert.Contains("Download By: Administrator", strings);
        Assert.Contains("File Selected : edf.csv", strings);
        Assert.Contains("Alpha Securities Ltd", strings);
        var sheet = Part("xl/worksheets/sheet1.xml");
        // A6 must hold a shared string. D8 and E8 must hold the numbers 2 and 200 as plain values,
        // with any style index.
        Assert.Matches("<c r=\"A6\" s=\"\\d+\" t=\"s\">", sheet);
        Assert.Matches("<c r=\"D8\" s=\"(\\d+)\"><v>2</v></c><c r=\"E8\" s=\"(\\d+)\"><v>200</v>", sheet);
        // Number formats 1 and 2 must both be defined, in that order.
        Assert.Matches("numFmtId=\"1\"(.*)numFmtId=\"2\"", Part("xl/styles.xml"));
        b = new Browser(site).SignIn("admin", page: "/management/Reco_EDFLedger.aspx").Upload("OFDSelectFile", "empty.csv", ("BtnSave", "Generate"));
        Assert.Contains("No records found!!", b.Html);
        b = new Browser(site).SignIn("admin", page: "/management/Reco_EDFLedger.aspx").Upload("OFDSelectFile", "closing.csv", ("BtnSave", "Generate"));
        Assert.Contains("Line 1 of the EDF file has 4 fields, not 11.<br>Error Generating. Please try again", b.Html);
    }
}
