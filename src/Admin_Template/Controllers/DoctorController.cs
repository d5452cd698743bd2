/*
 * Manages the patient records of the user whose id is stored in session under "user_id". It lists,
 * adds, edits and deletes patients, and each patient is paired with a Disease row through PId.
 * Patient lookups filter on Patient.Id equal to that session id, and an edit or delete that finds
 * no match redirects to Admineditpatient. The listing actions join Patients to Diseases and copy
 * each row into a PatientDis placed in ViewBag.result. Writes go through the shared data context
 * and reach the database on SubmitChanges.
 */
using Admin_Template.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Admin_Template.HelperFunctions;
using System.Web.Mvc;

namespace Admin_Template.Controllers
{
    public class DoctorController : Controller
    {
        // GET: Doctor
        DataClasses1DataContext cx = new DataClasses1DataContext();
        public ActionResult Index()
        {
            return View();
        }
        // Doctor contact us page
        public ActionResult Contactus()
        {
            return View();
        }
        public ActionResult Deletedoctor()
        {
            // int.Parse throws if the pid field is missing or not numeric.
            int pid = int.Parse(Request["pid"]);
            // A missing or non-int session value becomes -1 instead of throwing, so the query
            // still runs, filtered by that value.
            int uid = Session["user_id"] as int? ?? -1;
            var patient = cx.Patients.FirstOrDefault(x => x.PId == pid && x.Id == uid);
            if (patient == null)
            {
                return RedirectToAction("Admineditpatient");
            }
            var disease = cx.Diseases.FirstOrDefault(x => x.PId == pid);
            // Both deletions are only queued here, and the single SubmitChanges below applies them
            // together.
            cx.Patients.DeleteOnSubmit(patient);
            cx.Diseases.DeleteOnSubmit(disease);
            cx.SubmitChanges();
            return RedirectToAction("Admineditpatient");
        }
        public ActionResult update_patient()
        {
            // The form field name is read exactly as spelled, so the posting form must use the
            // same key.
            int pid = int.Parse(Request["patinet_id"]);
            int uid = Session["user_id"] as int? ?? -1;
            var qr = cx.Patients.FirstOrDefault(x => x.PId == pid && x.Id == uid);
            if (qr == null)
            {
                return RedirectToAction("Admineditpatient");
            }
            var qu = cx.Diseases.FirstOrDefault(x => x.PId == pid);
            qr.PatientName = Request["name"];
            qr.Gender = Request["gender"];
            // Age and weight change only when a non-empty value is sent, so a blank field keeps
            // the stored number. Name, gender and the disease texts are overwritten with whatever
            // arrives.
            if (Request["age"]?.Length > 0)
            {
                qr.Age = int.Parse(Request["age"]);
            }
            qu.DiseaseName = Request["un"];
            qu.Prescription = Request["pa"];
            if (Request["wei"]?.Length > 0)
            {
                qr.Weight = int.Parse(Request["wei"]);
            }
            cx.SubmitChanges();
            return RedirectToAction("Admineditpatient");
        }
        public ActionResult updatepatients(int id)
        {
            int uid = Session["user_id"] as int? ?? -1;
            // This is an inner join, so a patient without a Disease row yields no entry. A patient
            // with two Disease rows yields two entries.
            var query = (from p in cx.Patients
                         join d in cx.Diseases on p.PId equals d.PId
                         where p.PId == id && p.Id == uid
                         select new { p.PId, p.PatientName, p.Id, p.Weight, p.Age, d.DiseaseName, d.Prescription, p.Gender }).ToList();
            List < PatientDis > res = new List<PatientDis>();
            for(int i=0;i<query.Count;i++)
            {
                PatientDis d = new PatientDis();
                d.PId = query[i].PId;
                d.PatientName = query[i].PatientName;
                // .Value throws InvalidOperationException when the column holds null.
                d.Id = query[i].Id.Value;
                d.Weight = query[i].Weight.Value;
                d.Age = query[i].Age.Value;
                d.DiseaseName = query[i].DiseaseName;
                d.Prescription = query[i].Prescription;
                d.Gender = query[i].Gender;
                res.Add(d);
            }
                ViewBag.result = res;
            return View();
        }
        public ActionResult updateconfirm()
        {
            return View();
        }
        // Adding new patient
        public ActionResult Addpatient()
        {
            string pn = Request["name"];
            // When no name field is posted, as on a plain page load, nothing is saved and the
            // empty form is rendered.
            if (pn != null)
            {
                string gender = Request["gender"];
                // Blank age or weight is stored as 0. For example, age "" and weight "70" save Age
                // 0 and Weight 70.
                int age = 0;
                if (Request["age"]?.Length > 0)
                {
                    age = int.Parse(Request["age"]);
                }
                int weight = 0;
                if (Request["weight"]?.Length > 0)
                {
                    weight = int.Parse(Request["weight"]);
                }
                string dname = Request["disname"];
                string pre = Request["dispre"];
                Patient pt = new Patient();
                pt.Age = age;
                pt.Weight = weight;
                pt.Gender = gender;
                pt.PatientName = pn;
                // This unboxing cast requires a logged-in session. A missing value throws.
                pt.Id = (int)Session["user_id"];
                cx.Patients.InsertOnSubmit(pt);
                // The patient is submitted first so that pt.PId reflects the inserted row's key
                // before it is copied into the Disease row.
                cx.SubmitChanges();
                Disease dd = new Disease();
                dd.DiseaseName = dname;
                dd.Prescription = pre;
                dd.PId = pt.PId;
                cx.Diseases.InsertOnSubmit(dd);
                cx.SubmitChanges();
            }
            return View();
        }
        public ActionResult Logout()
        {
            Session.Clear();
            // The redirect is written directly to the response. Returning null tells MVC there is
            // no further result to render.
            Response.Redirect("~/Admin/Login");
            return null;
        }
        public ActionResult adminprofile()
        {
            return View(cx.Logins.ToList());
        }
        // Search patient
        public ActionResult searchpatient()
        {
            if (this.HttpContext.Session["user_id"] == null)
            {
                Response.Redirect("~/Admin/Login");
            }
            // uid stays -1 when the session holds no user id.
            int uid = -1;
            if (HttpContext.Session["user_id"] != null)
            {
                uid = (int)HttpContext.Session["user_id"];
            }
            // Same join and copy as updatepatients, but with no PId filter, so it returns every
            // patient of this user.
            var query = (from p in cx.Patients
                         join d in cx.Diseases on p.PId equals d.PId
                         where p.Id == uid
                         select new { p.PId, p.PatientName, p.Id, p.Weight, p.Age, d.DiseaseName, d.Prescription, p.Gender }).ToList();
            List<PatientDis> res = new List<PatientDis>();
            for (int i = 0; i < query.Count; i++)
            {
                PatientDis d = new PatientDis();
                d.PId = query[i].PId;
                d.PatientName = query[i].PatientName;
                d.Id = query[i].Id.Value;
                d.Weight = query[i].Weight.Value;
                d.Age = query[i].Age.Value;
                d.DiseaseName = query[i].DiseaseName;
                d.Prescription = query[i].Prescription;
                d.Gender = query[i].Gender;
                res.Add(d);
            }
            ViewBag.result = res;
            return View();
        }
        public ActionResult Admineditpatient()
        {
            if (this.HttpContext.Session["user_id"] == null)
            {
                Response.Redirect("~/Admin/Login");
            }
            // Unlike searchpatient, this casts unconditionally, so a missing session value throws
            // here.
            int uid = (int)HttpContext.Session["user_id"];
            var query = (from p in cx.Patients
                         join d in cx.Diseases on p.PId equals d.PId
                         where p.Id == uid
                         select new { p.PId, p.PatientName, p.Id, p.Weight, p.Age, d.DiseaseName, d.Prescription, p.Gender }).ToList();
            List<PatientDis> res = new List<PatientDis>();
            for (int i = 0; i < query.Count; i++)
            {
                PatientDis d = new PatientDis();
                d.PId = query[i].PId;
                d.Id = query[i].Id.Value;
                d.PatientName = query[i].PatientName;
                d.Weight = query[i].Weight.Value;
                d.Age = query[i].Age.Value;
                d.DiseaseName = query[i].DiseaseName;
                d.Prescription = query[i].Prescription;
                d.Gender = query[i].Gender;
                res.Add(d);
            }
            ViewBag.result = res;
            return View();
        }
        public ActionResult profileapproval(Login p)
        {
            string name = Request["name"];
            string pass = Request["pass"];
            string phone = Request["phone"];
            // The Login row edited is the one whose Id equals the session user id, not anything
            // taken from the form.
            int id = (int)Session["user_id"];
            var d = cx.Logins.FirstOrDefault(x => x.Id == id);
            d.Name = name;
            d.Password = pass;
            // As with patients, age changes only when a value is supplied. Name, password and
            // phone are always overwritten.
            if (Request["age"]?.Length > 0)
            {
                d.Age = int.Parse(Request["age"]);
            }
            d.Phone = phone ;
            cx.SubmitChanges();
            return RedirectToAction("Index");
        }
    }
}
