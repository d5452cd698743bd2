/*
 * Tests the Doctor controller with two doctors signed in on separate browsers, fresh for each
 * test. In the constructor the first doctor adds a patient with a disease, and the patient's id is
 * taken from that doctor's patient list. The tests then check that listing, editing, deleting and
 * searching reach only the doctor's own patients.
 */
using Xunit;

namespace Admin_Template.Tests
{
    public class DoctorTests
    {
        readonly Browser doctor = Browser.SignIn("Dashboard");
        readonly Browser other = Browser.SignIn("Dashboard");
        readonly string patient = Browser.NewName();
        readonly string added;
        readonly string id;

        public DoctorTests()
        {
            added = doctor.Post("Doctor/Addpatient", "name", patient, "gender", "f", "age", "7", "weight", "20", "disname", "Flu", "dispre", "Rest");
            id = Browser.IdIn(doctor.Get("Doctor/Admineditpatient"), patient);
        }

        [Fact]
        public void AddedPatientIsListedWithItsDisease()
        {
            Assert.Contains("patient was added", added);
            // Browser asserts a success status, so this post with blank age and weight must not
            // fail. What it saves is not checked.
            doctor.Post("Doctor/Addpatient", "name", patient, "age", "", "weight", "");
            // Without a name field the patient must not be added, and its m/1/2 row must not
            // appear in the list below.
            Assert.DoesNotContain("patient was added", doctor.Post("Doctor/Addpatient", "gender", "m", "age", "1", "weight", "2"));
            string list = doctor.Get("Doctor/Admineditpatient");
            Assert.Contains("<td>" + patient + "</td><td>f</td><td>7</td><td>20</td><td>Flu</td><td>Rest</td>", list);
            Assert.DoesNotContain("<td>m</td><td>1</td><td>2</td>", list);
        }

        [Fact]
        public void ListLinksOnlyToOwnPatients()
        {
            Assert.Contains("href=\"/Doctor/Deletedoctor?pid=" + id + "\"", doctor.Get("Doctor/Admineditpatient"));
            Assert.DoesNotContain(patient, other.Get("Doctor/Admineditpatient"));
        }

        [Fact]
        public void EditSavesOwnPatientOnly()
        {
            Assert.Contains("name=\"patinet_id\" value=\"" + id + "\"", doctor.Get("Doctor/updatepatients/" + id));
            Assert.DoesNotContain(patient, other.Get("Doctor/updatepatients/" + id));
            // The field names are posted as the form spells them, and the same edit is sent by
            // both doctors.
            string[] edit = { "patinet_id", id, "name", patient, "gender", "m", "age", "8", "un", "Cold", "pa", "Tea", "wei", "21" };
            other.Post("Doctor/update_patient", edit);
            // The other doctor's edit must leave the first doctor's row as added.
            Assert.Contains("<td>f</td><td>7</td><td>20</td><td>Flu</td>", doctor.Get("Doctor/Admineditpatient"));
            // The update answers with the list, which must now show the edited values.
            Assert.Contains("<td>m</td><td>8</td><td>21</td><td>Cold</td><td>Tea</td>", doctor.Post("Doctor/update_patient", edit));
        }

        [Fact]
        public void DeleteRemovesOwnPatientOnly()
        {
            // Deleting another doctor's patient must leave it in its owner's list.
            other.Get("Doctor/Deletedoctor?pid=" + id);
            Assert.Contains(patient, doctor.Get("Doctor/Admineditpatient"));
            Assert.DoesNotContain(patient, doctor.Get("Doctor/Deletedoctor?pid=" + id));
            Assert.Equal("/Doctor/Admineditpatient", doctor.Url);
        }

        [Fact]
        public void SearchListsOwnPatientsWhoseNameHoldsTheText()
        {
            // The name is "u" plus 10 hex digits, so Substring(3) gives its last 8. For
            // u0a1b2c3d4e the query is 1b2c3d4e, which tests a match on part of the name.
            Assert.Contains(patient, doctor.Get("Doctor/searchpatient?name=" + patient.Substring(3)));
            Assert.DoesNotContain(patient + "<", doctor.Get("Doctor/searchpatient?name=zz"));
            // An empty query lists the other doctor's patients, which must not include this one.
            Assert.DoesNotContain(patient, other.Get("Doctor/searchpatient?name="));
        }
    }
}
