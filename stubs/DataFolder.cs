// Stand-in for the installation manager's session manager, which can't be had here: its data is the
// folder named by SESSIONMANAGER_HOME (see README.md).
using System;
using System.IO;
using System.Xml.Linq;

namespace torneTec.SessionManager
{
    /// <summary>
    /// The data folder of the stand-in: SessionManager.xml, SessionManager.lock and RebootPending.
    /// </summary>
    internal static class DataFolder
    {
        /// <summary>
        /// The path of a file in the data folder named by SESSIONMANAGER_HOME.
        /// </summary>
        internal static string PathOf(string fileName)
        {
            string home = Environment.GetEnvironmentVariable("SESSIONMANAGER_HOME");
            if (string.IsNullOrEmpty(home))
            {
                throw new DirectoryNotFoundException("SESSIONMANAGER_HOME names no data folder.");
            }
            return Path.Combine(home, fileName);
        }

        /// <summary>
        /// Reads the root element of SessionManager.xml as it is on disk.
        /// </summary>
        internal static XElement Load()
        {
            return XDocument.Load(PathOf("SessionManager.xml")).Root;
        }

        /// <summary>
        /// Applies one change to SessionManager.xml as it is on disk and saves it, so that no other
        /// save is overwritten.
        /// </summary>
        internal static void Change(Action<XElement> change)
        {
            string file = PathOf("SessionManager.xml");
            XDocument document = XDocument.Load(file);
            change(document.Root);
            document.Save(file);
        }
    }

    /// <summary>
    /// Path helpers.
    /// </summary>
    public static class PathExtensions
    {
        /// <summary>
        /// Compares the full paths without trailing separators, ignoring case.
        /// </summary>
        public static bool PathEquals(this string path, string otherPath)
        {
            return string.Equals(Normalize(path), Normalize(otherPath), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string path)
        {
            return Path.TrimEndingDirectorySeparator(Path.GetFullPath(path));
        }
    }

    /// <summary>
    /// An object read from an element of SessionManager.xml, whose attributes are named after its members.
    /// </summary>
    internal abstract class DataElement
    {
        protected DataElement(XElement element)
        {
            this.Element = element;
        }

        protected XElement Element { get; }

        protected string Text(string name)
        {
            return (string)this.Element.Attribute(name);
        }

        protected int Number(string name)
        {
            return (int?)this.Element.Attribute(name) ?? 0;
        }

        protected bool Flag(string name)
        {
            return (bool?)this.Element.Attribute(name) ?? false;
        }
    }
}
