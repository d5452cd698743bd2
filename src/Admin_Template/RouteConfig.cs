/*
 * Routes every path as controller/action/id, with the id optional, so the bare site root opens
 * Admin/Login.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Admin_Template
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Admin", action = "Login", id = UrlParameter.Optional }
            );
        }
    }
}
