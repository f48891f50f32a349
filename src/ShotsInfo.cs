using System;
using System.IO;

namespace Cutscene_Tracker
{
    class ShotsInfo
    {
        private string m_CutName;
        public string CutName
        {
            get { return m_CutName; }
        }

        private int m_AssetDuration;
        public int AssetDuration
        {
            get { return m_AssetDuration; }
        }

        private int m_TimeStart;
        public int TimeStart
        {
            get { return m_TimeStart; }
            set { m_TimeStart = value; }
        }

        /// <summary>
        /// The name is the folder that holds the file, as cutscenes are named by folder.
        /// </summary>
        public ShotsInfo(string path)
        {
            m_CutName = Path.GetFileName(Path.GetDirectoryName(path));
            m_AssetDuration = returnDuration(path);
        }

        /// <summary>
        /// Reads the value of the first iDuration line; 0 when the file or that line is missing.
        /// </summary>
        private int returnDuration(string sFilename)
        {
            if (File.Exists(sFilename))
            {
                char[] delimiterChars = { '<', '>' };
                string line;
                using (StreamReader file = new StreamReader(sFilename))
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        if (line.Contains("iDuration"))
                        {
                            string[] pieces = line.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                            return int.Parse(pieces[Array.IndexOf(pieces, "iDuration") + 1]);
                        }
                    }
                }
            }
            return 0;
        }
    }
}
