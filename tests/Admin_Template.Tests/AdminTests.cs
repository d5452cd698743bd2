/*
 * Drives the Admin controller's doctor pages through a Browser. xUnit builds a new instance for
 * each test, so each test gets a fresh signed-in admin and a fresh doctor account, added via the
 * Dashboard form. The doctor's id is read from the edit link in the list row holding its user
 * name.
 */
using Xunit;

namespace Admin_Template.Tests
{
    public class AdminTests
    {
        readonly Browser admin = Browser.SignIn("Addadmin");
        readonly string doctor = Browser.NewName();
        readonly string id;

        public AdminTests()
        {
            Browser.SignIn("Dashboard", doctor);
            id = Browser.IdIn(admin.Get("Admin/Admineditdoctor"), doctor);
        }

        [Fact]
        public void EditedDoctorShowsInList()
        {
            Assert.Contains("name=\"doctor_id\" value=\"" + id + "\"", admin.Get("Admin/Updatedoctor/" + id));
            foreach (string action in new[] { "Updateconfirm", "Updateeconfirm" })
            {
                // The name field gets the action's own name, so the list row shows which post
                // saved it, for example "<td>Updateconfirm</td><td>{doctor}Updateconfirm</td>".
                string list = admin.Post("Admin/" + action, "doctor_id", id, "Id", id, "name", action, "phone", "7", "age", "61", "gender", "m", "un", doctor + action, "pa", "pw");
                Assert.Contains("<td>" + action + "</td><td>" + doctor + action + "</td><td>m</td><td>61</td><td>7</td>", list);
            }
        }

        [Fact]
        public void DeletedDoctorIsGone()
        {
            Assert.DoesNotContain(doctor, admin.Get("Admin/Deletedoctor/" + id));
            Assert.Equal("/Admin/Admineditdoctor", admin.Url);
        }

        [Fact]
        public void SearchListsDoctorsWhoseNameHoldsTheText()
        {
            // SignIn posts the display name as "N" plus the user name, so this query is the full
            // display name.
            Assert.Contains(doctor, admin.Get("Admin/Adminesearchdoctor?name=N" + doctor));
            // The query contains the doctor's name, so only a table cell that ends in it counts as
            // a hit.
            Assert.DoesNotContain(doctor + "</td>", admin.Get("Admin/Adminesearchdoctor?name=zz" + doctor));
        }

        [Theory]
        [InlineData("Addadmin", "Admin")]
        [InlineData("Dashboard", "Doctor")]
        public void ProfileSavesTheSignedInUsersRow(string action, string controller)
        {
            var browser = Browser.SignIn(action);
            browser.Post(controller + "/profileapproval", "name", "Renamed", "pass", "pw", "age", "33", "phone", "9");
            Assert.Equal("/" + controller + "/Index", browser.Url);
            Assert.Contains("value=\"Renamed\"", browser.Get(controller + "/adminprofile"));
            // After logout the session no longer reaches the profile page, which lands on the
            // login page.
            browser.Get(controller + "/Logout");
            browser.Get(controller + "/adminprofile");
            Assert.Equal("/Admin/Login", browser.Url);
        }
    }
}
