/*
 * These tests upload demat transaction files through the import page as different users. They
 * check the script the page returns and the rows each file leaves in Trans_DematTransactions.
 * Import signs in, attaches the file, and fills the file type plus the account name and its hidden
 * value. The Nsdl, Cdsl and None tuples supply those two account fields, and None leaves both
 * blank for file kinds that need no account.
 */
using Xunit;

[Collection("site")]
public class DematTransactionImportTests
{
    readonly SiteFixture site;
    public DematTransactionImportTests(SiteFixture site) { this.site = site; }
    /// <summary>
    /// The hidden value is the DPID and the account ID joined by a tilde, as the two mismatch
    /// checks in WrongFilesAndAccountsAreRefused show.
    /// </summary>
    static readonly (string, string) Nsdl = ("Ramesh Kumar", "IN300123~10000001"), Cdsl = ("Anil Shah", "12010900~00001234"), None = ("", "");

    Browser Import(string user, string type, string file, (string name, string hidden) account)
    {
        var b = new Browser(site).SignIn(user, page: "/management/frm_DematTransactionImport.aspx");
        return b.Upload("FileUpload1", file, ("btnImport", "Import"), ("cmbFileType", type), ("txtAccName", account.name), ("txtAccName_hidden", account.hidden));
    }

    [Fact]
    public void ImportsEveryFileKindThroughItsProcedure()
    {
        // Each tuple gives the user, the file type value, the file, the account, the DematTrn_Type
        // stored, and the row count expected for that type. Types 5 to 7 are imported as bse and
        // beta because only their segments offer those types.
        var files = new[] { ("admin", "1", "nsdl_trn.txt", Nsdl, "NSDLTrn", 2), ("admin", "2", "dpc9.txt", Cdsl, "CDSLDPC9", 3), ("admin", "3", "speede.txt", Nsdl, "Speede", 4),
            ("admin", "4", "dfrs.csv", None, "DFRS", 2), ("bse", "5", "RCBDL_20261201.txt", None, "RCBDL", 2), ("bse", "6", "ARBDL_20261201.csv", None, "ARBDL", 2), ("beta", "7", "cadt.csv", None, "CADT", 1) };
        foreach (var (user, type, file, account, trnType, lines) in files)
        {
            var b = Import(user, type, file, account);
            Assert.Contains("importResult();", b.Scripts());
            // Counting by type works inside the loop because each file kind stores its own type
            // value, so earlier imports do not change the count.
            Assert.Equal((long)lines, site.Scalar("select count(*) from Trans_DematTransactions where DematTrn_Type=@p0", trnType));
        }
        Assert.Equal(1L, site.Scalar("select count(*) from Trans_DematTransactions where DematTrn_Line like '12010900,00001234,INE002A01018,01122026,T001,%,C,100,OFFMKT,12010900,00005678,,,,TX9001,01-12-2026,,,gift'"));
        Assert.Equal(1L, site.Scalar("select count(*) from Trans_DematTransactions where DematTrn_Line='500325,INE002A01018,RELIANCE INDUSTRIES,100,CDSL' and DematTrn_Details='tmCode=TM04;transdate_param=01/12/2026;settnum=2026123'"));
        // Importing the first file a second time must insert nothing and skip both of its rows.
        Assert.Contains("Rows inserted: 0\\nRows skipped: 2\\nTotal rows: 2", Import("admin", "1", "nsdl_trn.txt", Nsdl).Html);
        // A line whose form description is not a known one must still be stored, with its later
        // fields left empty.
        Assert.Equal(1L, site.Scalar("select count(*) from Trans_DematTransactions where DematTrn_Line like '%,T004,WEIRD CREDIT FORM,C,5,,,,,,,,,,,'"));
    }

    [Fact]
    public void FileTypesOfferedDependOnTheSegment()
    {
        // The helper collects the single-digit option values in page order, so the comparison
        // checks both which types are offered and their order.
        string Types(string user) => string.Join(",", System.Text.RegularExpressions.Regex.Matches(
            new Browser(site).SignIn(user, page: "/management/frm_DematTransactionImport.aspx").Html, "<option value=\"(\\d)\"").Select(m => m.Groups[1].Value));
        Assert.Equal("1,2,3,4", Types("admin"));
        Assert.Equal("1,2,3,5,6", Types("bse"));
        Assert.Equal("1,2,3,7", Types("beta"));
    }

    [Fact]
    public void WrongFilesAndAccountsAreRefused()
    {
        // Each tuple is an import that must be refused, together with text the page must contain.
        // The cases are: no file, no account, an account or file of the other depository, a file
        // of the wrong kind for the chosen type, and an account ID or DPID that differs between
        // the account and the file.
        var checks = new[] {
            ("admin", "1", "", Nsdl, "Please select a file to import..."), ("admin", "1", "nsdl_trn.txt", None, "alert('Please enter AccountID.');"),
            ("admin", "1", "nsdl_trn.txt", Cdsl, "notCdslAlert();"), ("admin", "2", "dpc9.txt", Nsdl, "notNsdlAlert();"),
            ("admin", "1", "dpc9.txt", Nsdl, "notNsdlFileAlert();"), ("admin", "1", "dfrs.csv", Nsdl, "notNsdlFileAlert();"),
            ("admin", "2", "nsdl_trn.txt", Cdsl, "notCdslFileAlert();"), ("admin", "4", "cadt.csv", None, "notDfrsFileAlert();"),
            ("bse", "5", "ARBDL_20261201.csv", None, "notRCBDLFileAlert();"), ("bse", "6", "RCBDL_20261201.txt", None, "notARBDLFileAlert();"),
            ("admin", "2", "dpc9.txt", ("Meena Rao", "12010900~00005678"), "AccountID of selected Account and AccountID of selected file does not match."),
            ("admin", "2", "dpc9.txt", ("Other", "12019999~00001234"), "DPID of selected Account and DPID of selected file does not match.") };
        foreach (var (user, type, file, account, message) in checks)
            Assert.Contains(message, Import(user, type, file, account).Html);
    }
}
