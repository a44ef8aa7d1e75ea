/*
 * These tests drive the arbitrage group management page as a signed-in admin. They cover listing
 * order, the grid's filter row and show-all callbacks, deletion together with member rows, a
 * rights check on delete, and four export formats. Codes scrapes group codes from table cells, so
 * order and presence can be checked without parsing the grid.
 */
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class ArbGroupTests
{
    readonly SiteFixture site;
    public ArbGroupTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Each call signs in again, so every use starts from a fresh page instead of state left by an
    /// earlier post.
    /// </summary>
    Browser Open() { return new Browser(site).SignIn("admin", page: "/management/ArbGroup.aspx"); }

    /// <summary>
    /// The pattern matches only cells holding exactly ARB plus digits, in page order, so an array
    /// index gives the display position.
    /// </summary>
    static string[] Codes(Browser b) { return Regex.Matches(b.Html, "<td>(ARB\\d+)</td>").Select(m => m.Groups[1].Value).ToArray(); }

    [Fact]
    public void ListsGroupsOrderedByCode()
    {
        var codes = Codes(Open());
        // Only the relative position of two codes is compared, so groups added by other tests
        // sharing the site collection do not break this check.
        Assert.True(Array.IndexOf(codes, "ARB02") < Array.IndexOf(codes, "ARB03"));
        Assert.Contains("<td>Bank Arbitrage</td>", Open().Html);
    }

    [Fact]
    public void FilterRowFiltersAndAllRecordsShowsEveryRowAgain()
    {
        // The filter row must appear first. The filter post then sends the name text under the
        // grid's field, and only the one matching group should remain.
        var b = Open().Post("GridArbGroup", "CB:s", null);
        Assert.Contains("class=\"filter\"", b.Html);
        b.Post("GridArbGroup", "FILTER", null, ("GridArbGroup$f$ArbGroup_Name", "Gold"));
        Assert.Equal(new[] { "ARB03" }, Codes(b));
        b.Post("GridArbGroup", "CB:All", null);
        Assert.Contains("ARB02", Codes(b));
    }

    [Fact]
    public void DeletingAGroupTakesItsMembers()
    {
        // Deleting row 1 must remove ARB01 and all of its member rows, while another group's
        // single member row stays.
        var b = Open().Post("GridArbGroup", "DEL:1", null);
        Assert.DoesNotContain("ARB01", Codes(b));
        Assert.Equal(0L, site.Scalar("select count(*) from Trans_ArbGroupMembers where ArbGroupMembers_GroupCode='ARB01'"));
        Assert.Equal(1L, site.Scalar("select count(*) from Trans_ArbGroupMembers where ArbGroupMembers_GroupCode='ARB02'"));
        // A user without the page's right who posts the same delete is sent to the sign-in and nothing goes.
        var clerk = new Browser(site).SignIn("clerk");
        // The clerk reuses the admin's URL and HTML, so the post carries the same form fields and
        // only the user's rights differ.
        clerk.Url = b.Url;
        clerk.Html = b.Html;
        Assert.Contains("/Login.aspx", clerk.Post("GridArbGroup", "DEL:2", null).Url);
        Assert.Equal(1L, site.Scalar("select count(*) from Master_ArbGroup where ArbGroup_Code='ARB02'"));
    }

    [Fact]
    public void ExportsAsPdfXlsRtfAndCsv()
    {
        // Each tuple pairs an export dropdown value with its expected media type and a row
        // fragment as that format writes it.
        var kinds = new[] { ("1", "application/pdf", "(Bank Arbitrage) Tj"), ("2", "application/vnd.ms-excel", "Bank Arbitrage"),
            ("3", "application/rtf", "\\intbl Bank Arbitrage\\cell"), ("4", "text/csv", "Bank Arbitrage,ARB02,2\r\n") };
        foreach (var (value, type, row) in kinds)
        {
            var b = Open().Post("cmbExport", ("cmbExport", value));
            Assert.Equal(type, b.Response.Content.Headers.ContentType.MediaType);
            // Latin1 maps every byte to one char, so binary PDF and XLS bodies can be searched as
            // text without decode failures.
            Assert.Contains(row, Encoding.Latin1.GetString(b.Body));
        }
    }
}
