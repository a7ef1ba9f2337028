using System;
using System.IO;
using System.Web.Hosting;
using ObtaTo.SessionProviders;

namespace ObtaTo.TextFileSession
{
    /// <summary>
    /// Keeps each session in a text file of its own, in the folder of the folder setting, from the
    /// site's folder (App_Data/Sessions by default): one line for each field of the session.
    /// </summary>
    public class TextFileSessionStateStore : ObtaToSessionStateStore
    {
        // One read and write of a session file at a time, in the host's process.
        private static readonly object fileLock = new object();

        private string Folder
        {
            get { return Directory.CreateDirectory(Path.Combine(HostingEnvironment.ApplicationPhysicalPath, Settings["folder"] ?? "App_Data/Sessions")).FullName; }
        }

        protected override void Update(string id, Func<SessionRecord, SessionRecord> change)
        {
            string path = Path.Combine(Folder, id + ".txt");
            lock (fileLock)
            {
                SessionRecord r = null;
                if (File.Exists(path))
                {
                    string[] f = File.ReadAllLines(path);
                    r = new SessionRecord { Expires = new DateTime(long.Parse(f[0])), LockDate = new DateTime(long.Parse(f[1])), LockId = int.Parse(f[2]), Timeout = int.Parse(f[3]), Locked = f[4] == "1", Flags = int.Parse(f[5]), Items = f[6] };
                }
                SessionRecord n = change(r);
                if (n == null)
                {
                    File.Delete(path);
                }
                else
                {
                    File.WriteAllLines(path, new[] { n.Expires.Ticks.ToString(), n.LockDate.Ticks.ToString(), n.LockId.ToString(), n.Timeout.ToString(), n.Locked ? "1" : "0", n.Flags.ToString(), n.Items });
                }
            }
        }

        public override void DeleteExpiredSessions()
        {
            foreach (string path in Directory.GetFiles(Folder, "*.txt"))
            {
                Update(Path.GetFileNameWithoutExtension(path), r => r != null && r.Expires < DateTime.UtcNow ? null : r);
            }
        }
    }
}
