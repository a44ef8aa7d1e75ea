/*
 * These tests cover the GST configuration page in add and edit modes, its server callbacks, and
 * the lookup handler. Add signs in and saves a charge group and date, with one rate used for both
 * CGST and SGST. The tests then read Config_GST and Config_GST_Log to see what was stored. They
 * also confirm that the same group and date cannot be saved twice and that bad input comes back as
 * an alert.
 */
using Xunit;

[Collection("site")]
public class GSTTests
{
    readonly SiteFixture site;
    public GSTTests(SiteFixture site) { this.site = site; }

    Browser Add(string group, string date, string cgst)
    {
        var b = new Browser(site).SignIn("admin", page: "/management/GST.aspx?id=ADD");
        // The group code goes into both the text box and its hidden field, and the realised main
        // account is always SYSTM00001.
        return b.Post(null, ("Button1", "Save"), ("txtGroup", group), ("txtGroup_hidden", group), ("Dateedit", date), ("txtCGSTrate", cgst), ("txtSGSTrate", cgst), ("ddlrmainacc", "SYSTM00001"));
    }

    [Fact]
    public void NewConfigurationTakesCompanyAndSegmentFromSessionAndRefusesTheSameDateTwice()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/GST.aspx?id=ADD");
        // Before anything is posted, a new form must already show the admin's company and segment.
        Assert.Equal("COM001", b.Fields()["ddlcmpname"]);
        Assert.Equal("EX001", b.Fields()["ddlsegment"]);
        Assert.Contains("winclose();", Add("CG01", "2026-12-01", "9").Scripts());
        Assert.Equal(1L, site.Scalar("select count(*) from Config_GST where GST_ChargeGroupID='CG01' and GST_CompanyID='COM001' and GST_ExchangeSegmentID='EX001' and GST_CGST=9"));
        // A second save for the same group and date must answer with an empty alert. The count
        // must stay at 1, so the rate 7 is never stored.
        Assert.Contains("ALERT('');", Add("CG01", "2026-12-01", "7").Scripts());
        Assert.Equal(1L, site.Scalar("select count(*) from Config_GST where GST_ChargeGroupID='CG01'"));
        // A non-numeric rate must surface the .NET number parse message in an alert rather than
        // break the page.
        Assert.Contains("alert('Input string was not in a correct format.');", Add("CG01", "2026-12-02", "nine").Scripts());
    }

    [Fact]
    public void ASubAccountListLeftUnselectedSavesWithNoSubAccount()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/GST.aspx?id=ADD");
        // The sub-account callback is posted first to fill the list. The later save leaves that
        // list empty, which must be stored as an empty string; null would fail the Equal check.
        b.Post("ddlunrsubacc", "CB:SYSTM00002", null, ("ddlunracc", "SYSTM00002"));
        Assert.Contains("winclose();", b.Post(null, ("Button1", "Save"), ("txtGroup", "CG09"), ("txtGroup_hidden", "CG09"), ("Dateedit", "2027-03-01"), ("ddlunrsubacc", "")).Scripts());
        Assert.Equal("", site.Scalar("select GST_SbAcCodeUnRealised from Config_GST where GST_ChargeGroupID='CG09'"));
    }

    [Fact]
    public void EditLogsTheOldRowAndUpdatesIt()
    {
        Add("CG02", "2027-01-01", "5");
        // The id comes back from the database as an object. It is used both in the edit URL and as
        // the @p0 parameter below.
        var id = site.Scalar("select GST_ID from Config_GST where GST_ChargeGroupID='CG02'");
        var b = new Browser(site).SignIn("admin", page: "/management/GST.aspx?id=" + id);
        Assert.Equal("5.00", b.Fields()["txtCGSTrate"]);
        Assert.Contains("winclose();", b.Post(null, ("Button1", "Save"), ("txtCGSTrate", "6")).Scripts());
        // The U log row must hold the value from before the edit, 5, while Config_GST holds the
        // new 6. Both reads must come back as decimal for the m literals to compare equal.
        Assert.Equal(5m, site.Scalar("select GST_CGST from Config_GST_Log where GST_ID=@p0 and GST_status='U'", id));
        Assert.Equal(6m, site.Scalar("select GST_CGST from Config_GST where GST_ID=@p0", id));
    }

    [Fact]
    public void CallbacksTellWhichBoxesShowAndRefillTheSubAccounts()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/GST.aspx?id=ADD");
        // Each callback argument is a command and a value joined by a tilde. The answer must end
        // with that command and Y or N, saying whether the related box shows.
        Assert.EndsWith("AccRel~Y", b.Callback("AccRel~SYSTM00002"));
        Assert.EndsWith("AccUnRel~N", b.Callback("AccUnRel~SYSTM00001"));
        Assert.EndsWith("Segment~Y", b.Callback("Segment~COM001"));
        Assert.EndsWith("Segment~N", b.Callback("Segment~NONE"));
        Assert.Contains(">Branch Mumbai</option>", b.Post("ddlrsubacc", "CB:SYSTM00002", null, ("ddlrmainacc", "SYSTM00002")).Html);
        Assert.Contains(">Branch Delhi</option>", b.Post("ddlunrsubacc", "CB:SYSTM00002", null).Html);
    }

    [Fact]
    public void LookUpsAnswerForTheTextTyped()
    {
        var b = new Browser(site).SignIn("admin");
        // Json calls the lookup handler with a type and the typed text and decodes the body as
        // UTF-8.
        string Json(string type, string q) { b.Get("/Lookup.ashx?type=" + type + "&q=" + q); return System.Text.Encoding.UTF8.GetString(b.Body); }
        Assert.Contains("\"v\":\"CG01\"", Json("GroupHrchyCH", "Equity"));
        Assert.Contains("\"v\":\"12010900~00001234\"", Json("DPAccounts", "Anil"));
        // A group containing the typed text must still be left out of the answer.
        Assert.DoesNotContain("Old Charges", Json("GroupHrchyCH", "Charges"));
        Assert.Contains("\"v\":\"GRP02\"", Json("SearchGroupID", "HNI"));
        Assert.Contains("\"v\":\"BR02\"", Json("SearchBranchID", "Pune"));
        Assert.Contains("\"v\":\"2\"", Json("SearchBankID", "HDFC"));
        // A browser that has not signed in must get 403 from the handler, not a redirect.
        Assert.Equal(403, (int)new Browser(site).Get("/Lookup.ashx?type=SearchBankID&q=HDFC").Response.StatusCode);
    }
}
