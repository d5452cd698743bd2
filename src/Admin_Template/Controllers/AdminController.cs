/*
 * Manages rows of the Logins table through one LINQ to SQL context per controller: creating,
 * listing, editing and deleting them. OnActionExecuting runs before each action and redirects to
 * Login unless the session's user_id names a type 1 row. Writes read raw request fields, parse age
 * only when it is present, and save with SubmitChanges before rendering a view or redirecting.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Net.Mail;
namespace Admin_Template.Controllers
{
    public class AdminController : Controller
    {
        // GET: Admin
        DataClasses1DataContext cx = new DataClasses1DataContext();
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            // A missing user_id becomes -1 instead of causing a cast error.
            int id = Session["user_id"] as int? ?? -1;
            // Redirects only if the action isn't Login (which avoids a loop), some type 1 row
            // exists, and the session id isn't one of them; while no type 1 rows exist, every
            // action stays open.
            if (filterContext.ActionDescriptor.ActionName != "Login" && cx.Logins.Any(x => x.type == 1) && !cx.Logins.Any(x => x.Id == id && x.type == 1))
            {
                filterContext.Result = Redirect("~/Admin/Login");
            }
        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Dashboard()
        {
            string name = Request["name"];
            string gender = Request["gender"];
   
            string phone = Request["phone"];
            
            string uname = Request["uname"];
            string pass = Request["pass"];
            
            Login p = new Login();
            p.Gender = gender;
            p.Name = name;
            p.Password = pass;
            // Rows created here get type 2; Addadmin writes type 1, the type the filter accepts.
            p.type = 2;
            p.Uname = uname;
            p.Phone = phone;
            // Age is parsed only when non-empty; non-numeric input makes int.Parse throw before
            // anything is saved.
            if(Request["age"]?.Length > 0)
            {
                p.Age = int.Parse(Request["age"]);
            }
            cx.Logins.InsertOnSubmit(p);
            cx.SubmitChanges();
                return View();
        }

        public ActionResult Admineditdoctor()
        {
            return View(cx.Logins.ToList());
        }
        public ActionResult Updatedoctor(int id)
        {
            // First throws if no row has this id.
            Login doctor = cx.Logins.First(x => x.Id == id);
            return View(doctor);
        }
        public ActionResult Updateconfirm(Login p)
        {
            // The row id comes from the doctor_id form field, not from the bound p.
            int doc_id = int.Parse(Request["doctor_id"]);
            // A missing row leaves x1 null, so the assignments below throw.
            Login x1 = cx.Logins.FirstOrDefault(x => x.Id == doc_id);
            x1.Name = Request["name"];
            x1.Phone = Request["phone"];
            if (Request["age"]?.Length > 0)
            {
                x1.Age = int.Parse(Request["age"]);
            }
            
            x1.Gender = Request["gender"];
            x1.Uname = Request["un"];
            // An omitted field overwrites the stored value with null.
            x1.Password = Request["pa"];
            cx.SubmitChanges();

            return RedirectToAction("Admineditdoctor");
        }
        public ActionResult Deletedoctor(int id)
        {
            Login doctor = cx.Logins.First(x => x.Id == id);
            // DeleteOnSubmit only queues the removal; SubmitChanges runs it.
            cx.Logins.DeleteOnSubmit(doctor);
            cx.SubmitChanges();
            return RedirectToAction("Admineditdoctor");
        }
        public ActionResult Adminesearchdoctor()
        {
            return View(cx.Logins.ToList());
        }

        public ActionResult Addadmin()
        {
            
            string name = Request["name"];
            string gender = Request["gender"];
            string phone = Request["phone"];
            string uname = Request["uname"];
            string pass = Request["pass"];
          
            Login p = new Login();
            p.Gender = gender;
            p.Name = name;
            p.Password = pass;
            p.type = 1;
            p.Uname = uname;
            p.Phone = phone;
            if (Request["age"]?.Length > 0)
            {
                p.Age = int.Parse(Request["age"]);
            }
            cx.Logins.InsertOnSubmit(p);
            cx.SubmitChanges();
            return View();

        }

        public ActionResult Updateeconfirm(Login p)
        {
       
            // Unlike Updateconfirm, this takes the id from the bound p.Id.
            Login x1 = cx.Logins.FirstOrDefault(x => x.Id == p.Id);
            x1.Name = Request["name"];
            x1.Phone = Request["phone"];
            if(Request["age"]?.Length > 0)
            {
                x1.Age = int.Parse(Request["age"]);
            }
            x1.Gender = Request["gender"];
            x1.Uname = Request["un"];
            x1.Password = Request["pa"];
            cx.SubmitChanges();

            return RedirectToAction("Admineditdoctor");
        }
        public ActionResult About()
        {
            return View();
        }

        public ActionResult Logout()
        {
            // Without user_id, the filter's next lookup uses -1.
            Session.Clear();
            Response.Redirect("~/Admin/Login");
            return null;
        }

        /// <summary>
        /// Its name exempts it from the filter's redirect.
        /// </summary>
        public ActionResult Login()
        {
            return View(cx.Logins.ToList());
        }

        public ActionResult adminprofile()
        {
            return View(cx.Logins.ToList());
        }
        public ActionResult profileapproval(Login p)
        {
           
            string name = Request["name"];
            string pwd = Request["pass"];
            string phone = Request["phone"];
            // The cast throws when user_id is absent, which can happen while no type 1 row exists.
            int id = (int)Session["user_id"];
           
            // Only the name, password, age and phone of the signed-in row change.
            var check = cx.Logins.FirstOrDefault(x => x.Id ==id);
            check.Name = name;
            check.Password = pwd;
            if(Request["age"]?.Length > 0)
            {
                check.Age = int.Parse(Request["age"]);
            }
            check.Phone = phone;
            cx.SubmitChanges();
            
            return RedirectToAction("Index");
        }

    }
}
