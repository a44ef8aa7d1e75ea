/*
 * These tests drive the CDSL bill page through its callback combo. Each step posts a step code
 * with a month and reads back the value the page returns. The tests check bill generation, refusal
 * of a second generation, deletion, and the listing of days whose imports are missing, comparing
 * against the database.
 */
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class CdslBillTests
{
    readonly SiteFixture site;
    public CdslBillTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// The method pulls the cpretValue string out of the response and unescapes it, so an escaped
    /// \n compares equal to the real newline in the expected messages.
    /// </summary>
    static string Step(Browser b, string step, string month)
    {
        b.Post("cmb", "CB:" + step, null, ("cmbMonth", month));
        return Regex.Unescape(Regex.Match(b.Html, "\"cpretValue\":\"((?:[^\"\\\\]|\\\\.)*)\"").Groups[1].Value);
    }

    [Fact]
    public void GeneratesTheMonthsBillAndDeletesIt()
    {
        var b = new Browser(site).SignIn("cdsl", page: "/management/frm_CdslBill.aspx");
        Assert.Equal("31-03-2027", b.Fields()["txtbillDate"]);
        // Before generation, steps 0 and 3 should answer 40 and 50. Once step 1 has generated the
        // bill, both step 1 and step 0 must report the existing bill, with its date on a second
        // line.
        Assert.Equal("40", Step(b, "0", "Nov"));
        Assert.Equal("50", Step(b, "3", "Nov"));
        Assert.Equal("Bill Successfully Generated.", Step(b, "1", "Nov"));
        Assert.Equal(2L, site.Scalar("select count(*) from Trans_DpBill where DpBill_Month='Nov' and DpBill_DpID='12010900' and DpBill_Amount=21"));
        Assert.Equal(2L, site.Scalar("select count(*) from Trans_DpBillView where BillView_Month='Nov' and BillView_SegmentID='DP010'"));
        Assert.Equal("Bill already generated for these dates.\n31-03-2027", Step(b, "1", "Nov"));
        Assert.Equal("Bill already generated for these dates.\n31-03-2027", Step(b, "0", "Nov"));
        // Deletion is confirmed by an empty Trans_DpBill for the month, so no bill for it is left
        // behind for other tests.
        Assert.Equal("Bill Successfully Deleted.", Step(b, "2", "Nov"));
        Assert.Equal(0L, site.Scalar("select count(*) from Trans_DpBill where DpBill_Month='Nov'"));
    }

    [Fact]
    public void MissingHoldingAndPriceDaysAreListed()
    {
        var b = new Browser(site).SignIn("cdsl", page: "/management/frm_CdslBill.aspx");
        // For this month the same steps list the days lacking imports. Step 3 is expected to put
        // the code 30 directly before the date list, with no separator.
        Assert.StartsWith("Please Import DP50 of these dates.\n07-12-2026, 08-12-2026", Step(b, "0", "Dec"));
        Assert.StartsWith("3007-12-2026, 08-12-2026", Step(b, "3", "Dec"));
    }
}
