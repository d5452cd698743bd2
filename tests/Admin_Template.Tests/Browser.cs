using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Admin_Template.Tests
{
    // A browser on the app that start.sh serves: it keeps the session cookie and follows redirects.
    public class Browser
    {
        readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080/")
        };
        public string Url;

        public static string NewName() => "u" + Guid.NewGuid().ToString("N").Substring(0, 10);

        // Signs in as the admin `tester` that start.sh adds, adds an account with the admin's form ("Addadmin" or "Dashboard"), then signs in as it.
        public static Browser SignIn(string action, string uname = null)
        {
            var browser = new Browser();
            uname = uname ?? NewName();
            browser.Post("Admin/Login", "uname", "tester", "pass", "pw");
            browser.Post("Admin/" + action, "name", "N" + uname, "uname", uname, "pass", "pw", "age", "");
            browser.Post("Admin/Login", "uname", uname, "pass", "pw");
            return browser;
        }

        // The id in the edit link of the list row that holds the text.
        public static string IdIn(string page, string text) => Regex.Match(page, text + "<.*\\s*<td><a href=\"\\D*(\\d+)").Groups[1].Value;

        public string Get(string path) => Read(http.GetAsync(path).Result);

        // Posts the fields given as name, value, name, value...
        public string Post(string path, params string[] fields) => Read(http.PostAsync(path, new FormUrlEncodedContent(
            Enumerable.Range(0, fields.Length / 2).ToDictionary(i => fields[2 * i], i => fields[2 * i + 1]))).Result);

        string Read(HttpResponseMessage response)
        {
            Assert.True(response.IsSuccessStatusCode);
            Url = response.RequestMessage.RequestUri.AbsolutePath;
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}
