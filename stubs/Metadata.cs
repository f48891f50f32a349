// Stand-in for the in-house metadata library (RSG.Metadata.Data, Model and Util). A metadata
// file is read as plain XML: an element with a "type" attribute points to the structure of its
// children, an element whose children are all "Item" is an array, another element with children
// is a structure, and an element without children is a string.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RSG.Base.Configuration;
using RSG.Metadata.Data;

namespace RSG.Metadata.Data
{
    public interface ITunable
    {
        string Name { get; }
        IEnumerable<ITunable> Children { get; }
    }

    public class StringTunable : ITunable
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
        }

        private string m_Value;
        public string Value
        {
            get { return m_Value; }
        }

        public IEnumerable<ITunable> Children
        {
            get { return new ITunable[0]; }
        }

        public StringTunable(string name, string value)
        {
            m_Name = name;
            m_Value = value;
        }
    }

    public class StructureTunable : ITunable
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
        }

        private List<ITunable> m_Members;
        public IEnumerable<ITunable> Children
        {
            get { return m_Members; }
        }

        public ITunable this[string name]
        {
            get { return m_Members.FirstOrDefault(member => member.Name == name); }
        }

        public StructureTunable(string name, List<ITunable> members)
        {
            m_Name = name;
            m_Members = members;
        }
    }

    public class ArrayTunable : ITunable
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
        }

        private List<ITunable> m_Items;
        public List<ITunable> Items
        {
            get { return m_Items; }
        }

        public IEnumerable<ITunable> Children
        {
            get { return m_Items; }
        }

        public ArrayTunable(string name, List<ITunable> items)
        {
            m_Name = name;
            m_Items = items;
        }
    }

    public class PointerTunable : ITunable
    {
        private string m_Name;
        public string Name
        {
            get { return m_Name; }
        }

        private object m_Value;
        public object Value
        {
            get { return m_Value; }
        }

        public IEnumerable<ITunable> Children
        {
            get { return new ITunable[] { (ITunable)m_Value }; }
        }

        public PointerTunable(string name, object value)
        {
            m_Name = name;
            m_Value = value;
        }
    }
}

namespace RSG.Metadata.Model
{
    /// <summary>
    /// The definition files of a folder, keyed by file name without extension.
    /// </summary>
    public class StructureDictionary : Dictionary<string, XDocument>
    {
        public void Load(IBranch branch, string folder, bool recursive)
        {
            SearchOption option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.GetFiles(folder, "*", option))
            {
                this[Path.GetFileNameWithoutExtension(file)] = XDocument.Load(file);
            }
        }
    }

    public class MetaFile
    {
        private List<ITunable> m_Members;
        public List<ITunable> Members
        {
            get { return m_Members; }
        }

        public MetaFile(string file, StructureDictionary definitions, bool loadData)
        {
            m_Members = XDocument.Load(file).Root.Elements().Select(Read).ToList();
        }

        private static ITunable Read(XElement element)
        {
            string name = element.Name.LocalName;
            List<ITunable> children = element.Elements().Select(Read).ToList();
            if (element.Attribute("type") != null)
            {
                return new PointerTunable(name, new StructureTunable(name, children));
            }
            if (!element.HasElements)
            {
                return new StringTunable(name, element.Value);
            }
            if (element.Elements().All(child => child.Name.LocalName == "Item"))
            {
                return new ArrayTunable(name, children);
            }
            return new StructureTunable(name, children);
        }
    }
}

namespace RSG.Metadata.Util
{
    public static class Tunable
    {
        /// <summary>
        /// Searches the members and everything under them, depth first, for the first tunable of
        /// the given name; null when there is none.
        /// </summary>
        public static ITunable FindFirstStuctureNamed(string name, IEnumerable<ITunable> members)
        {
            foreach (ITunable member in members)
            {
                ITunable found = member.Name == name ? member : FindFirstStuctureNamed(name, member.Children);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
