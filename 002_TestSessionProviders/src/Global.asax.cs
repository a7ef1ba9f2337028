/*
 * Logs application and session lifecycle events to debug output, and when the application ends it
 * purges expired sessions from the configured custom session store. Application_End reads the
 * sessionState section of the application's web configuration, maps its CustomProvider name to a
 * matching store class, and calls DeleteExpiredSessions on that store.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using ObtaTo.SessionProviders;

namespace TestSessionProviders
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            Debug.WriteLine("Application_Start", "global.asax.cs");
        }
        protected void Application_End(object sender, EventArgs e)
        {
            Debug.WriteLine("Application_End", "global.asax.cs");

            // The configuration is opened by the application's virtual path rather than taken from
            // a request.
            Configuration loCfg=System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath);
            // The cast assumes the section is a SessionStateSection; a missing section leaves
            // loConfig null and skips the cleanup.
            System.Web.Configuration.SessionStateSection loConfig = (System.Web.Configuration.SessionStateSection)loCfg.GetSection("system.web/sessionState");

            if (loConfig != null)
            {
                IObtaToSessionProvider oSSP = null;
                // Only these three provider names are recognised; any other value leaves oSSP null
                // and nothing is deleted.
                switch (loConfig.CustomProvider)
                {
                    case "PostgreSQLSessionProvider":
                        oSSP = new ObtaTo.PostgreSQLSession.PostgreSQLSessionStateStoreSP();
                        break;
                    case "OdbcSessionProvider":
                        oSSP = new ObtaTo.ODBCSession.OdbcSessionStateStore();
                        break;
                    case "TextFileSessionStateProvider":
                        oSSP = new ObtaTo.TextFileSession.TextFileSessionStateStore();
                        break;
                }
                if (oSSP != null)
                {
                    // The store is created here with new and used only for this one cleanup call.
                    oSSP.DeleteExpiredSessions();
                }
            }

        }

        protected void Application_AcquireRequestState(object sender, EventArgs e)
        {
            Debug.WriteLine("Application_AcquireRequestState", "global.asax.cs");
        }

        protected void Session_Start(object sender, EventArgs e)
        {
            Debug.WriteLine("Session_Start", "global.asax.cs");
        }

        protected void Session_End(object sender, EventArgs e)
        {
            Debug.WriteLine("Session_End", "global.asax.cs");
        }
    }
}
