/*
 * Each test opens fresh Browser sessions against the one shared site. It checks that signing in
 * lands on the page named in ReturnUrl, and that a wrong password, an anonymous visit or a user
 * without the right ends up at Login.aspx.
 */
using Xunit;

[Collection("site")]
public class SignInTests
{
    readonly SiteFixture site;
    public SignInTests(SiteFixture site) { this.site = site; }

    [Fact]
    public void SigningInFillsTheSessionAndOpensTheAskedPage()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/frm_DGCXClosingRates.aspx");
        Assert.EndsWith("/management/frm_DGCXClosingRates.aspx", b.Url);
        Assert.Contains("MarketStatsSelectFile", b.Html);
        Assert.DoesNotContain("SignOff();", b.Html);
    }

    [Fact]
    public void WrongPasswordAndPagesOutsideTheRightsAreTurnedAway()
    {
        var b = new Browser(site).SignIn("admin", "wrong");
        Assert.Contains("Invalid login id or password.", b.Html);
        // A new Browser has no cookies, so this request is made without signing in.
        Assert.Contains("/Login.aspx", new Browser(site).Get("/management/ArbGroup.aspx").Url);
        b = new Browser(site).SignIn("clerk");
        Assert.Contains("/Login.aspx", b.Get("/management/ArbGroup.aspx").Url);
        // The clerk may still open the GST page in add mode, where the form renders Button1.
        Assert.Contains("Button1", b.Get("/management/GST.aspx?id=ADD").Html);
    }
}
