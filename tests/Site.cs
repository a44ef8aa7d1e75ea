/*
 * Starts the site once per test collection by running start.sh from the root folder and reads its
 * address from the script's output. SiteFixture also reads settings.env so that Scalar can query
 * the database directly. Browser keeps its own cookies and rebuilds Web Forms posts from the last
 * page it read. Each Get, Post and Upload stores the response, so Fields, Post, Callback and
 * Scripts all work on whatever page was read most recently.
 */
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Starts the site once with the README's start command (start.sh) and stops it after.</summary>
public class SiteFixture : IDisposable
{
    /// <summary>
    /// Set once, when the class is first used, by climbing from the test output directory.
    /// </summary>
    public static string Root = FindRoot();
    public string Address;
    readonly Process process;
    readonly Dictionary<string, string> settings;

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "start.sh"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    public SiteFixture()
    {
        // Keeps lines containing '=' that don't start with '#'; the key is the text before the
        // first '=', and a repeated key makes ToDictionary throw.
        settings = File.ReadAllLines(Path.Combine(Root, "settings.env")).Where(l => l.Contains('=') && !l.StartsWith("#"))
            .ToDictionary(l => l.Split('=')[0], l => l.Split('=')[1]);
        process = Process.Start(new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root, RedirectStandardOutput = true });
        string line;
        // Blocks on the script's output until the announcing line appears; if the output ends
        // first, line is null and Substring throws.
        while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Site running at ")) { }
        // The trailing slash is removed so paths such as "/Login.aspx" can be appended directly.
        Address = line.Substring("Site running at ".Length).TrimEnd('/');
        // Keeps reading the remaining output in the background so the redirected pipe does not
        // fill and stall the script.
        process.StandardOutput.ReadToEndAsync();
    }

    public void Dispose()
    {
        // Sends SIGTERM to the bash process and waits for kill itself, then gives the script up to
        // 20 seconds to exit.
        Process.Start("kill", "-TERM " + process.Id).WaitForExit();
        process.WaitForExit(20000);
    }

    /// <summary>The first column of the first row of a query on the SQL Server stand-in, or null.</summary>
    public object Scalar(string sql, params object[] args)
    {
        // The port comes from SQL_PORT in settings.env; with pooling off, each call opens and
        // closes its own connection.
        using var con = new SqlConnection("Data Source=127.0.0.1," + settings["SQL_PORT"] + ";User ID=t;Password=t;Encrypt=false;Pooling=false");
        using var cmd = new SqlCommand(sql, con);
        // Arguments bind by position as @p0, @p1 and so on, so the SQL must use those names.
        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
        con.Open();
        var value = cmd.ExecuteScalar();
        // A database NULL comes back as null, just like a query that returns no rows.
        return value == DBNull.Value ? null : value;
    }
}

/// <summary>
/// Test classes marked [Collection("site")] share this one SiteFixture, so the site starts only
/// once for all of them.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>A browser's Web Forms round trips: GET a page, post back its fields with an event target, upload a file.</summary>
public class Browser
{
    readonly HttpClient http;
    readonly string address;
    public string Url, Html;
    public HttpResponseMessage Response;

    public Browser(SiteFixture site)
    {
        address = site.Address;
        // Each Browser has its own cookie container, which keeps sessions apart.
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
    }

    public Browser SignIn(string user, string password = null, string page = "")
    {
        // The login page is loaded first so that Post can send back its hidden fields. A non-empty
        // page is passed as ReturnUrl, where the first test expects to arrive after signing in.
        Get("/Login.aspx" + (page == "" ? "" : "?ReturnUrl=" + Uri.EscapeDataString(page)));
        // When no password is given, the user name is sent as the password.
        return Post(null, ("txtUserID", user), ("txtPassword", password ?? user), ("btnLogin", "Sign in"));
    }

    public Browser Get(string path)
    {
        return Read(http.GetAsync(address + path).Result);
    }

    Browser Read(HttpResponseMessage response)
    {
        Response = response;
        Body = response.Content.ReadAsByteArrayAsync().Result;
        // Url and Html change only for HTML responses. A download therefore leaves the last page
        // in place for further posts, while Body holds the file.
        if (response.Content.Headers.ContentType?.MediaType == "text/html")
        {
            Url = response.RequestMessage.RequestUri.ToString();
            Html = WebUtility.HtmlDecode(System.Text.Encoding.UTF8.GetString(Body));
        }
        return this;
    }
    public byte[] Body;

    /// <summary>The form's current values: inputs, checked boxes and selected options.</summary>
    public Dictionary<string, string> Fields()
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
        {
            string name = Attr(m.Value, "name"), type = Attr(m.Value, "type") ?? "text";
            // Skips nameless inputs, submit buttons, file inputs and unchecked checkboxes; a
            // checked box without a value sends "on".
            if (name == null || type == "submit" || type == "file" || (type == "checkbox" && !m.Value.Contains("checked"))) continue;
            fields[name] = Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>");
            // The first option marked selected is chosen, otherwise the first option; a select
            // with no options sends an empty string.
            var chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            fields[m.Groups[1].Value] = chosen == null ? "" : Attr(chosen.Value, "value");
        }
        return fields;
    }

    static string Attr(string tag, string name)
    {
        // Matches only double-quoted attributes that follow whitespace, e.g. ' name="txtUserID"'
        // gives txtUserID.
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>Posts the form back: target and argument as __doPostBack sets them, values over the form's own, and a file.</summary>
    public Browser Post(string target, params (string, string)[] values) { return Post(target, "", null, values); }

    public Browser Post(string target, string argument, (string field, string name, byte[] content)? file, params (string, string)[] values)
    {
        var fields = Fields();
        fields["__EVENTTARGET"] = target ?? "";
        fields["__EVENTARGUMENT"] = argument;
        // Explicit values are applied last, so they override both the page's fields and the event
        // fields.
        foreach (var (k, v) in values) fields[k] = v;
        // Without a file, the form goes back to the current Url URL-encoded.
        if (file == null) return Read(http.PostAsync(Url, new FormUrlEncodedContent(fields)).Result);
        var form = new MultipartFormDataContent();
        foreach (var f in fields)
        {
            var part = new StringContent(f.Value);
            // Clears the text content type that StringContent adds, so each part is sent as a bare
            // form field.
            part.Headers.ContentType = null;
            form.Add(part, "\"" + f.Key + "\"");
        }
        form.Add(new ByteArrayContent(file.Value.content), "\"" + file.Value.field + "\"", "\"" + file.Value.name + "\"");
        return Read(http.PostAsync(Url, form).Result);
    }

    public Browser Upload(string field, string fileName, params (string, string)[] values)
    {
        // An empty file name sends an empty file; otherwise the file is read from the data folder
        // beside the test binaries.
        var content = fileName == "" ? new byte[0] : File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", fileName));
        return Post(null, "", (field, fileName, content), values);
    }

    /// <summary>An ASP.NET client callback (CallServer) to the page.</summary>
    public string Callback(string argument)
    {
        var fields = Fields();
        // Marks the post as a callback to the page itself; the reply text is returned, and Url and
        // Html stay as they were.
        fields["__CALLBACKID"] = "__Page";
        fields["__CALLBACKPARAM"] = argument;
        return http.PostAsync(Url, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
    }

    /// <summary>The calls the server registered as startup scripts, e.g. "importResult();".</summary>
    public string[] Scripts()
    {
        // Only script bodies with no '<' match, and blank bodies are dropped.
        return Regex.Matches(Html, "<script[^>]*>([^<]*)</script>").Select(m => m.Groups[1].Value.Trim()).Where(s => s != "").ToArray();
    }
}
