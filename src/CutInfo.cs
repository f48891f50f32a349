/*
 * Builds a record of one cutscene from a file path. The constructor reads the file line by line,
 * takes the value from each line mentioning cSceneName, turns it into a .cutxml path beside the
 * cut file, and wraps each distinct path in a ShotsInfo. isConcat and TotalDuration are computed
 * from that shot list on every read, so they follow any later change to ConcatListparts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cutscene_Tracker
{
    class CutInfo
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private string m_FullPath;
        public string FullPath
        {
            get { return m_FullPath; }
            set { m_FullPath = value; }
        }

        private bool m_isConcat;
        /// <summary>
        /// True only when more than one shot was found, so a single-shot cut or a missing file
        /// gives false.
        /// </summary>
        public bool isConcat
        {
            get { return (m_ConcatListparts.Count > 1); }
        }

        private List<int> m_TimeParts;
        public List<int> TimeParts
        {
            get { return m_TimeParts; }
            set { m_TimeParts = value; }
        }
        private int m_TotalDuration;
        public int TotalDuration
        {
            // Summed over the shots' AssetDuration on every get, so any value assigned through the
            // setter is replaced at the next read; an empty shot list gives 0.
            get 
            {
                m_TotalDuration = 0;
                foreach (ShotsInfo shots in m_ConcatListparts)
                {
                    m_TotalDuration += shots.AssetDuration;
                }
                return m_TotalDuration; 
            }
            set { m_TotalDuration = value; }
        }

        private List<ShotsInfo> m_ConcatListparts;
        public List<ShotsInfo> ConcatListparts
        {
            get { return m_ConcatListparts; }
            set { m_ConcatListparts = value; }
        }




        /// <summary>
        /// C# overload resolution picks this constructor only when a second argument is passed; a
        /// one-argument call goes to the overload below.
        /// </summary>
        public CutInfo(string CutName,string lightname=null)
        {
            m_FullPath = CutName;
            m_Name = Path.GetFileNameWithoutExtension(m_FullPath);

            ConcatListparts = new List<ShotsInfo>();
            // Shots keep the order in which their names first appear in the file.
            List<string> Shots = returnShotNames(m_FullPath);
            foreach (string shot in Shots)
            {
                ShotsInfo shotinfo = new ShotsInfo(shot);
                ConcatListparts.Add(shotinfo);
            }
        
        }


        public CutInfo(string CutName)
        {
            m_FullPath = CutName;
            m_Name = Path.GetFileNameWithoutExtension(m_FullPath);

            ConcatListparts = new List<ShotsInfo>();
            List<string> Shots = returnShotNames(m_FullPath);
            foreach (string shot in Shots)
            {
                ShotsInfo shotinfo = new ShotsInfo(shot);
                ConcatListparts.Add(shotinfo);
            }

        }

        /// <summary>
        /// A missing file returns an empty list rather than throwing. Duplicate paths are dropped
        /// with case-sensitive string comparison.
        /// </summary>
        private List<string> returnShotNames(string sFilename)
        {
            List<string> shotPaths = new List<string>();
            if (File.Exists(sFilename))
            {
                string line;
                using (StreamReader file = new StreamReader(sFilename))
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        if (line.Contains("cSceneName"))
                        {
                            // The shot name is resolved against the cut file's own directory.
                            string cutshot = Path.Combine(Path.GetDirectoryName(sFilename), returnValuefromStr(line)+".cutxml");
                            if (!shotPaths.Contains(cutshot))
                            {
                                shotPaths.Add(cutshot);
                            }
                        }
                    }
                }
            }
            return shotPaths;
        }

        /// <summary>
        /// Splitting on both angle brackets, with empty pieces removed, turns "
        /// &lt;cSceneName&gt;shot_a&lt;/cSceneName&gt;" into "  ", "cSceneName", "shot_a",
        /// "/cSceneName", so index 2 is shot_a. A line with fewer than three pieces throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string returnValuefromStr(string line)
        {
            char[] delimiterChars = {'<','>'};
            string[] newline = line.Split(delimiterChars,StringSplitOptions.RemoveEmptyEntries);
            return newline[2];
        }

    }
   


}
