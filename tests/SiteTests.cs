using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ObtaTo.Tests
{
    /// <summary>
    /// Drives the sites that `./start test` serves as a browser does: one cookie, and each postback
    /// with the page's hidden fields and the button's name.
    /// </summary>
    public class SiteTests
    {
        private const string Host = "http://127.0.0.1:8080";
        private static readonly string[] Values = { "txtString", "hello", "txtInteger", "42", "chkBox", "on", "txtDateTime", "2026-12-13 10:30", "txtBigString", new string('b', 5000) };
        private static readonly string[] All = { "Created", "String", "Integer", "Boolean", "DateTime", "BigString", "TestClass" };
        private static readonly string[] Shown = { "", "hello<br>", "42<br>", "True<br>", "12/13/2026 10:30", Values[9] + "<br>", "Hello world! " };
        private static readonly string Run = Environment.GetEnvironmentVariable("RUN");
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly HttpClient client;
        private string page;

        public SiteTests()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
        }

        private HttpStatusCode Send(string url, HttpContent form = null)
        {
            HttpResponseMessage response = form == null ? client.GetAsync(Host + url).Result : client.PostAsync(Host + url, form).Result;
            page = response.Content.ReadAsStringAsync().Result;
            return response.StatusCode;
        }

        /// <summary>
        /// Gets url, then posts it back with its hidden fields, the button and the given fields.
        /// </summary>
        private HttpStatusCode Post(string url, string button, params string[] fields)
        {
            Send(url);
            IEnumerable<string[]> form = Regex.Matches(page, "name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => new[] { m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value) })
                .Concat(Enumerable.Range(0, fields.Length / 2).Select(i => new[] { fields[2 * i], fields[2 * i + 1] }));
            return Send(url, new FormUrlEncodedContent(form.Append(new[] { button, button }).Select(f => new KeyValuePair<string, string>(f[0], f[1]))));
        }

        /// <summary>
        /// The page shows these keys, in this order, each with the value that Values set.
        /// </summary>
        private static void AssertShows(string html, params string[] keys)
        {
            Assert.Equal(keys, Regex.Matches(html, @"\b(\w+): [^<]*<br>").Cast<Match>().Select(m => m.Groups[1].Value));
            foreach (string key in keys)
            {
                Assert.Contains(key + ": " + Shown[Array.IndexOf(All, key)], html);
            }
        }

        /// <summary>
        /// The host's log holds these trace lines, one after another, each after the category.
        /// </summary>
        private static void AssertTraced(string category, params string[] lines)
        {
            Assert.Contains(string.Concat(lines.Select(line => category + line + "\n")), File.ReadAllText(Path.Combine(Run, "host.log")));
        }

        private static string Psql(string sql, string id)
        {
            ProcessStartInfo start = new ProcessStartInfo("psql", "-h localhost -U obtato -d obtato -tA -v id=" + id) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            start.EnvironmentVariables["PGPASSWORD"] = "obtato";
            using (Process psql = Process.Start(start))
            {
                psql.StandardInput.Write(sql);
                psql.StandardInput.Close();
                return psql.StandardOutput.ReadToEnd().Trim();
            }
        }

        [Fact]
        public void Site001ShowsTheFiveValuesSet()
        {
            Post("/001/_Default.aspx", "btnSet", Values);
            Post("/001/_Default.aspx", "btnShowValues");
            AssertShows(page, "String", "Integer", "Boolean", "DateTime", "BigString");
        }

        [Fact]
        public void Site001KeepsTheStringSetBeforeABadInteger()
        {
            Assert.Equal(HttpStatusCode.InternalServerError, Post("/001/_Default.aspx", "btnSet", "txtString", "hello", "txtInteger", "abc"));
            Post("/001/_Default.aspx", "btnShowValues");
            AssertShows(page, "String");
        }

        [Fact]
        public void NoSessionAnswersAndTraces()
        {
            Assert.Equal(HttpStatusCode.OK, Send("/002/NoSession.aspx"));
            AssertTraced("", "Page_Init", "No Session Page Load", "Page_PreRender", "Page_PreRenderComplete", "Page_SaveStateComplete", "Page_Unload");
        }

        [Theory]
        [InlineData("/002")]
        [InlineData("/odbc")]
        [InlineData("/textfile")]
        public void Site002PagesShowTheValuesSet(string site)
        {
            Post(site + "/Default.aspx", "btnSet", Values);
            Post(site + "/Default.aspx", "btnShowValues");
            AssertShows(page, All);
            AssertTraced("Default.aspx.cs: ", "Page_Init", "Page_Load", "Session count:7", "Page_PreRender", "Page_PreRenderComplete", "Page_SaveStateComplete", "Page_Unload");
            // The frameset's three frames load at once, on the one session.
            Send(site + "/Frameset.htm");
            Task<string>[] frames = Regex.Matches(page, "src=\"([^\"]+)\"").Cast<Match>().Select(m => client.GetStringAsync(Host + site + "/" + m.Groups[1].Value)).ToArray();
            Assert.Equal(3, frames.Length);
            foreach (Task<string> frame in frames)
            {
                AssertShows(frame.Result, All);
            }
            Send(site + "/SessionReadyOnly.aspx");
            AssertShows(page, All);
            AssertTraced("", "Page_Init", "SessionReadyOnly: Page_Load", "Page_PreRender", "Page_PreRenderComplete", "Page_SaveStateComplete", "Page_Unload");
            Post(site + "/SessionReadyOnly.aspx", "Button1");
            AssertShows(page, All);
        }

        [Theory]
        [InlineData("/002")]
        [InlineData("/odbc")]
        [InlineData("/textfile")]
        public void ShutdownPurgesExpiredSessionsAndKeepsLiveOnes(string site)
        {
            Post(site + "/Default.aspx", "btnSet", Values);
            SiteTests other = new SiteTests();
            other.Post(site + "/Default.aspx", "btnSet", Values);
            string expired = other.cookies.GetCookies(new Uri(Host + site + "/"))["ASP.NET_SessionId"].Value;
            string file = Path.Combine(Run, "TextFileSessionStateProvider/App_Data/Sessions", expired + ".txt");
            Func<bool> exists = () => File.Exists(file);
            if (site == "/textfile")
            {
                File.WriteAllLines(file, new[] { "0" }.Concat(File.ReadLines(file).Skip(1)).ToArray());
            }
            else
            {
                Psql("UPDATE Sessions SET Expires = Expires - interval '1 day' WHERE SessionId = :'id'", expired);
                exists = () => Psql("SELECT count(*) FROM Sessions WHERE SessionId = :'id'", expired) == "1";
            }
            Post(site + "/Default.aspx", "btnInitiateShutdown");
            for (int i = 0; i < 30 && exists(); i++)
            {
                Thread.Sleep(1000);
            }
            Assert.False(exists());
            // Requests that reach the site while it unloads are lost by the host: let it go first.
            Thread.Sleep(3000);
            // The live session outlives the restart of the site, with its values.
            Post(site + "/Default.aspx", "btnShowValues");
            AssertShows(page, All);
        }
    }
}
