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
    /// Drives the sites that `./start test` serves, as a browser does: one cookie, and each
    /// postback with the page's hidden fields and the button's name.
    /// </summary>
    public class SiteTests
    {
        private const string Host = "http://127.0.0.1:8080";
        private static readonly string[] Values = { "txtString", "hello", "txtInteger", "42", "chkBox", "on", "txtDateTime", "2026-12-13 10:30", "txtBigString", new string('b', 5000) };
        private static readonly string[] All = { "Created", "String", "Integer", "Boolean", "DateTime", "BigString", "TestClass" };
        private static readonly Dictionary<string, string> Shown = new Dictionary<string, string> { { "Created", "" }, { "String", "hello" }, { "Integer", "42" }, { "Boolean", "True" }, { "DateTime", "12/13/2026 10:30" }, { "BigString", new string('b', 5000) }, { "TestClass", "Hello world! " } };
        private static readonly string Run = Environment.GetEnvironmentVariable("RUN");
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly HttpClient client;
        private string page;

        public SiteTests()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = cookies });
        }

        private HttpResponseMessage Get(string url)
        {
            HttpResponseMessage response = client.GetAsync(Host + url).Result;
            page = response.Content.ReadAsStringAsync().Result;
            return response;
        }

        /// <summary>
        /// Gets url, then posts it back with its hidden fields, the button and the given fields.
        /// </summary>
        private HttpResponseMessage Post(string url, string button, params string[] fields)
        {
            Get(url);
            List<KeyValuePair<string, string>> form = Regex.Matches(page, "name=\"(__\\w+)\"[^>]*value=\"([^\"]*)\"").Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value))).ToList();
            form.Add(new KeyValuePair<string, string>(button, button));
            for (int i = 0; i < fields.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
            }
            HttpResponseMessage response = client.PostAsync(Host + url, new FormUrlEncodedContent(form)).Result;
            page = response.Content.ReadAsStringAsync().Result;
            return response;
        }

        /// <summary>
        /// The page shows these keys, in this order, each with the value that Values set.
        /// </summary>
        private static void AssertShows(string html, params string[] keys)
        {
            Match[] shown = Regex.Matches(html, @"(\w+): ([^<]*)<br>").Cast<Match>().ToArray();
            Assert.Equal(keys, shown.Select(m => m.Groups[1].Value));
            foreach (Match m in shown)
            {
                Assert.StartsWith(Shown[m.Groups[1].Value], m.Groups[2].Value);
            }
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
            Assert.Equal(HttpStatusCode.InternalServerError, Post("/001/_Default.aspx", "btnSet", "txtString", "hello", "txtInteger", "abc").StatusCode);
            Post("/001/_Default.aspx", "btnShowValues");
            AssertShows(page, "String");
        }

        [Fact]
        public void NoSessionAnswersAndTraces()
        {
            Assert.Equal(HttpStatusCode.OK, Get("/002/NoSession.aspx").StatusCode);
            Assert.Contains("No Session Page Load", File.ReadAllText(Path.Combine(Run, "host.log")));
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
            // The frameset's three frames load at once, on the one session.
            Get(site + "/Frameset.htm");
            Task<string>[] frames = Regex.Matches(page, "src=\"([^\"]+)\"").Cast<Match>().Select(m => client.GetStringAsync(Host + site + "/" + m.Groups[1].Value)).ToArray();
            Assert.Equal(3, frames.Length);
            foreach (Task<string> frame in frames)
            {
                AssertShows(frame.Result, All);
            }
            Get(site + "/SessionReadyOnly.aspx");
            AssertShows(page, All);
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
            Func<bool> exists;
            if (site == "/textfile")
            {
                string[] lines = File.ReadAllLines(file);
                lines[0] = "0";
                File.WriteAllLines(file, lines);
                exists = () => File.Exists(file);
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
            // The live session outlives the restart of the site, with its values.
            Post(site + "/Default.aspx", "btnShowValues");
            AssertShows(page, All);
        }
    }
}
