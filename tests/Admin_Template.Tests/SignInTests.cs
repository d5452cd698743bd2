/*
 * Checks sign-in: that adding an account needs a signed-in admin and that each account type lands
 * on its own home. It also checks that a wrong or empty password keeps protected pages behind the
 * login page, and that each home page links to all its pages.
 */
using Xunit;

namespace Admin_Template.Tests
{
    public class SignInTests
    {
        [Theory]
        [InlineData("Addadmin", "admin was added", "/Admin/Index")]
        [InlineData("Dashboard", "doctor was added", "/Doctor/Index")]
        public void AddedAccountLogsInToItsHome(string action, string message, string home)
        {
            var browser = new Browser();
            string uname = Browser.NewName();
            // Without a session the add form answers with the login page and adds nothing.
            Assert.Contains("Log in", browser.Post("Admin/" + action, "uname", uname, "pass", "pw"));
            Assert.Contains(message, Browser.SignIn("Addadmin").Post("Admin/" + action, "uname", uname, "pass", "pw"));
            browser.Post("Admin/Login", "uname", uname, "pass", "pw");
            Assert.Equal(home, browser.Url);
        }

        [Fact]
        public void WrongPairOrEmptyFieldSignsNobodyIn()
        {
            var browser = new Browser();
            string uname = Browser.NewName();
            // Adds a doctor whose password is empty, so the empty password below is the stored one
            // yet must still be refused.
            Browser.SignIn("Addadmin").Post("Admin/Dashboard", "uname", uname, "pass", "");
            foreach (string pass in new[] { "bad", "" })
            {
                Assert.Contains("Wrong user name or password", browser.Post("Admin/Login", "uname", uname, "pass", pass));
                browser.Get("Doctor/searchpatient");
                Assert.Equal("/Admin/Login", browser.Url);
            }
        }

        [Theory]
        [InlineData("Addadmin", "Admin", "Admineditdoctor Adminesearchdoctor adminprofile About Logout")]
        [InlineData("Dashboard", "Doctor", "Addpatient Admineditpatient searchpatient adminprofile Contactus Logout")]
        public void HomePageLinksToEveryPageOfItsController(string action, string controller, string pages)
        {
            var browser = Browser.SignIn(action);
            string home = browser.Get(controller + "/Index");
            foreach (string page in pages.Split(' '))
            {
                Assert.Contains("href=\"/" + controller + "/" + page + "\"", home);
                // Browser asserts a success status, so each linked page must also load.
                browser.Get(controller + "/" + page);
            }
        }
    }
}
