/*
 * Holds the loaded plug-ins. AvailablePlugin pairs an IPlugin instance with the path of the
 * assembly it came from, and AvailablePlugins is a list of these in the order they were added,
 * which can be searched by file extension.
 */
using System;
using System.Collections;
using PluginInterface;
namespace Types
{
    public class AvailablePlugin
    {
        private IPlugin myInstance;
        private string myAssemblyPath;
        public AvailablePlugin()
        {
        }
        public IPlugin Instance
        {
            get { return myInstance; }
            set { myInstance = value; }
        }

        public string AssemblyPath
        {
            get { return myAssemblyPath; }
            set { myAssemblyPath = value; }
        }
    }
    [System.Reflection.DefaultMember("Item")]
    public class AvailablePlugins : System.Collections.CollectionBase
    {
        public AvailablePlugins()
		{
            return;
        }
        public void Add(AvailablePlugin pluginToAdd)
        {
            List.Add(pluginToAdd);
        }
        public void Remove(AvailablePlugin pluginToRemove)
        {
            List.Remove(pluginToRemove);
        }
        /// <summary>
        /// Walks the plug-ins in the order they were added and returns the first one whose
        /// extensions include FileExt, or null if none does; extension indices run from 1 to
        /// ExtensionCount inclusive.
        /// </summary>
        public AvailablePlugin FindByExtSupport(string FileExt)
        {
            int i = default(int);
            AvailablePlugin p = default(AvailablePlugin);
            string s = default(string);
            AvailablePlugin found = null;
            IEnumerator En = List.GetEnumerator();
            found = null;
            // Testing found here ends the walk after the first match, because the break below only
            // leaves the inner loop.
            while (found == null && En.MoveNext())
            {
                p = (AvailablePlugin)En.Current;
                for (i = 1; i <= p.Instance.ExtensionCount(); i++)
                {
                    // Only the all-lowercase or all-uppercase form of FileExt matches. For FileExt
                    // "Txt", a plug-in reporting "txt" or "TXT" matches, but one reporting "Txt"
                    // does not. A null FileExt throws as soon as any extension is checked.
                    if ((s = p.Instance.Extension(i)).Equals(FileExt.ToLower()) || s.Equals(FileExt.ToUpper()))
                    {
                        found = p;
                        break;
                    }
                }
            }
            return found;
        }
    }
}
