/*
 * Builds an in-memory index of cutscenes from the asset folder. The constructor creates three
 * sorted maps and loads metadata structure definitions from the default branch. ReadCutsceneData
 * fills gCutsceneList from each folder's data.cutxml, adding data.lightxml when present. It then
 * merges the *.concatlist files in !!Cutlists, either replacing a matching cutscene's parts or
 * adding a new entry, and ends with SetTimecodes laying the parts end to end. ReadConcatFiles
 * fills gConcatList and ReadCuts fills gCutsList, each on its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using RSG.Metadata.Model;
using RSG.Base.Configuration;
using RSG.Metadata.Data;
using RSG.Metadata.Util;

namespace Cutscene_Tracker
{
    class Parser_cut
    {
        /// <summary>
        /// Keyed by CutInfo.Name from each concatlist; Add throws on a repeated name, so a second
        /// ReadConcatFiles call on the same instance fails.
        /// </summary>
        public SortedDictionary<String, CutInfo> gConcatList;
        public SortedDictionary<String, ShotsInfo> gCutsList;
        /// <summary>
        /// Keyed by lowercase folder or concatlist name, so a concatlist file matches the cutscene
        /// folder with the same name.
        /// </summary>
        public SortedDictionary<String, CutInfo> gCutsceneList;
        StructureDictionary structDict;
        private IConfig g_Config;
        private IBranch branch;

        public Parser_cut()
        {
            gConcatList = new SortedDictionary<String, CutInfo>();
            gCutsList = new SortedDictionary<String, ShotsInfo>();
            gCutsceneList = new SortedDictionary<String, CutInfo>();
            // Every new Parser_cut loads the config and the structure definitions up front, before
            // any read method runs.
            InitObjectParser();
            
        }
        /// <summary>
        /// The first part starts at 0, and each later part starts where the previous part ends: its
        /// TimeStart plus its AssetDuration.
        /// </summary>
        private void SetTimecodes()
        {

            foreach (var cut in gCutsceneList)
            {
                if (cut.Value.ConcatListparts.Count > 0)
                    cut.Value.ConcatListparts[0].TimeStart = 0;
                if (cut.Value.ConcatListparts.Count > 1)
                    for(int i = 1; i < cut.Value.ConcatListparts.Count; ++i)
                    {
                        // With part durations 120, 80 and 200, the start times come out as 0, 120
                        // and 200.
                        cut.Value.ConcatListparts[i].TimeStart = cut.Value.ConcatListparts[i-1].TimeStart + cut.Value.ConcatListparts[i-1].AssetDuration;
                    }
            }
        }
        public void ReadCutsceneData()
        {
            string[] dirs = Directory.GetDirectories(Settings.mAssetPath);
            foreach (String dir in dirs)
            {
                // Folders prefixed "!!", such as !!Cutlists, hold shared files rather than
                // cutscenes, so they are skipped.
                if(Path.GetFileName(dir).StartsWith("!!"))
                {
                    continue;
                }
                MessageListener.Instance.ReceiveMessage(String.Format("Processing... {0}", dir));
                String cut_file = Path.Combine(dir, "data.cutxml");
                String light_file = Path.Combine(dir, "data.lightxml");
                if (File.Exists(cut_file) && File.Exists(light_file)) 
                {
                    CutInfo cutinf = new CutInfo(cut_file, light_file);
                    // The last path segment is lowercased to match the concatlist names at 243;
                    // two folders that differ only in case make Add throw.
                    String dirname = Path.GetFileNameWithoutExtension(dir).ToLower();
                    gCutsceneList.Add(dirname, cutinf);
                }
                else 
                    if (File.Exists(cut_file)) //cutscenes with out script
                    {
                        CutInfo cutinf = new CutInfo(cut_file);
                        String dirname = Path.GetFileNameWithoutExtension(dir).ToLower();
                        gCutsceneList.Add(dirname, cutinf);
                    }
            }
            /* cut lists  */
            String cutslistpath = Settings.mAssetPath+"!!Cutlists\\";
            if (Directory.Exists(cutslistpath))
            {
                String[] files = Directory.GetFiles(cutslistpath, "*.concatlist");
                foreach (string s in files)
                {
                    bool is_concat = false;
                    String cutsceneName = Path.GetFileNameWithoutExtension(s).ToLower();
                    List<string> concatparts = _collectPartsFast(s);
                    CutInfo inf;
                    // For a known cutscene, its existing parts are dropped and replaced by the
                    // concatlist's parts. Otherwise a new CutInfo is built from the concatlist
                    // file and added only after its parts are filled.
                    if (gCutsceneList.ContainsKey(cutsceneName))
                    {
                        inf = gCutsceneList[cutsceneName];
                        inf.ConcatListparts.Clear();
                    }
                    else
                    {
                        inf = new CutInfo(s);
                        inf.ConcatListparts.Clear();
                        is_concat = true;
                    }
                    foreach(string part in concatparts)
                    {
                        ShotsInfo sht = new ShotsInfo(part);
                        inf.ConcatListparts.Add(sht);
                    }
                    if (is_concat)
                    {
                        gCutsceneList.Add(cutsceneName, inf);
                    }
                }
            }
            // This runs last, so the start times are computed from the final part lists.
            SetTimecodes();
        }
        public void ReadConcatFiles()
        {
            String cutslistpath = Settings.mAssetPath+"!!Cutlists\\";
            if (Directory.Exists(cutslistpath))
            {
                String[] files = Directory.GetFiles(cutslistpath, "*.concatlist");  
                // Unlike ReadCutsceneData, every concatlist becomes its own CutInfo here, whether
                // or not a cutscene folder matches it.
                processCuts(files);
            }
        }
        public void ReadCuts()
        {
            string[] dirs = Directory.GetDirectories(Settings.mAssetPath);
            foreach (String dir in dirs)
            {
                if (Path.GetFileName(dir).StartsWith("!!"))
                {
                    continue;
                }
                String cut_file = Path.Combine(dir, "data.cutxml");
                if (File.Exists(cut_file)) //cutscenes with out script
                {
                    ShotsInfo cutinf = new ShotsInfo(cut_file);
                    // Keyed by the cut's own CutName rather than its folder name; a repeated name
                    // makes Add throw.
                    gCutsList.Add(cutinf.CutName, cutinf);
                }
            }
        }
        private void InitObjectParser()
        {
            
            g_Config = ConfigFactory.CreateConfig();
            branch = g_Config.Project.DefaultBranch;

            this.structDict = new StructureDictionary();
            String fwdefs = Path.Combine(branch.Metadata, "definitions");
            // structDict is read only by the metadata-based readers _collectParts and _readCut.
            this.structDict.Load(branch, fwdefs, true);
        }
        private void processCuts(String[] files)
        {
            foreach(String file in files)
            {
                List<string> parts = _collectPartsFast(file);
                CutInfo inf = new CutInfo(file);
                foreach (string part in parts)
                {
                    ShotsInfo sh = new ShotsInfo(part);
                    inf.ConcatListparts.Add(sh);
                }
                gConcatList.Add(inf.Name, inf);
            }
        }
        private List<string> _collectPartsFast(String file)
        {
            List<string> parts = new List<string>();
            char[] delimiters = new char[] { '<', '>' };
            // A missing file gives an empty list, which leaves the cutscene with no parts.
            if (File.Exists(file)) {
                string line;
                using (StreamReader sreader = new StreamReader(file))
                {
                    while ((line = sreader.ReadLine()) != null)
                    {
                        if (line.Contains("filename"))
                        {
                            // For an indented line such as `  <filename>a.cutxml</filename>`,
                            // splitting on angle brackets gives whitespace, "filename", "a.cutxml"
                            // and "/filename", so index 2 holds the path.
                            String[] pieces = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                            parts.Add(pieces[2]);
                        }
                    }
                }
            }
            return (parts);
        }
        
        private List<string> _collectParts(String file)
        {
            List<string> parts = new List<string>();
            MetaFile metaFile = new MetaFile(file, structDict, true);

            ITunable partsTunable = Tunable.FindFirstStuctureNamed("parts", metaFile.Members);
            ArrayTunable arr = partsTunable as ArrayTunable;

            // Only pointer items whose target is a structure add a part, using that structure's
            // "filename" string; items of any other kind are passed over.
            foreach (ITunable item in arr.Items)
            {
                //get filename
                if (item is PointerTunable)
                {
                    PointerTunable pointer = item as PointerTunable;
                    ITunable target = pointer.Value as ITunable;
                    if (target is StructureTunable)
                    {
                        StructureTunable str = target as StructureTunable;
                        StringTunable namefile = str["filename"] as StringTunable;
                        parts.Add(namefile.Value);
                    }
                }
            }
            return (parts);
        }
        private void _readCut(String file)
        {
            MetaFile metaFile = new MetaFile(file, structDict, true);

            ITunable partsTunable = Tunable.FindFirstStuctureNamed("parts", metaFile.Members);
        }
    }
}
