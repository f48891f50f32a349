// Stand-in for the Perforce client (RSG.SourceControl.Perforce). There is no server:
// "sync" copies files from a local depot folder, laid out as the workspace is with the drive or
// root taken off, to their workspace paths.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace RSG.SourceControl.Perforce
{
    public class P4
    {
        private string m_Depot;

        public P4(string depot)
        {
            m_Depot = depot;
        }

        /// <summary>
        /// Each filespec is a workspace path in which "..." matches any run of characters across
        /// folders; "\" and "/" both separate.
        /// </summary>
        public void Run(string command, params string[] filespecs)
        {
            if (command != "sync")
            {
                throw new NotSupportedException(String.Format("p4 {0} is not supported.", command));
            }
            foreach (string filespec in filespecs)
            {
                string spec = filespec.Replace('\\', '/');
                string root = Regex.Match(spec, "^([A-Za-z]:)?/*").Value;
                string pattern = "^" + Regex.Escape(spec.Substring(root.Length)).Replace(@"\.\.\.", ".*") + "$";
                foreach (string file in Directory.GetFiles(m_Depot, "*", SearchOption.AllDirectories))
                {
                    string relative = file.Substring(m_Depot.Length).Replace('\\', '/').TrimStart('/');
                    if (Regex.IsMatch(relative, pattern))
                    {
                        string target = root + relative;
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(file, target, true);
                    }
                }
            }
        }
    }
}
