/*
 * Scans a folder for .dll files, loads each one as an assembly, and creates an instance of every
 * exported concrete type that can be built without arguments and cast to IPlugin. Each instance is
 * initialized and then stored, with its file path, in one static AvailablePlugins collection. The
 * AvailablePlugins property exposes that collection, and all PluginServices objects share it.
 * LoadPlugins empties it before each scan, so each call replaces the earlier result rather than
 * adding to it.
 */
using System;
using System.IO;
using System.Reflection;
using PluginInterface;
using Types;

public class PluginServices : IPluginHost
{
    /// <summary>
    /// Static, so every PluginServices object reads and fills the same list, and assigning through
    /// the property replaces it for all of them.
    /// </summary>
    private static AvailablePlugins colAvailablePlugins = new AvailablePlugins();
    public AvailablePlugins AvailablePlugins
    {
        get { return colAvailablePlugins; }
        set { colAvailablePlugins = value; }
    }
    /// <summary>
    /// Returns -1 when the folder does not exist or holds no usable plug-in, and 1 otherwise; only
    /// the top level is scanned, because GetFiles does not search subfolders.
    /// </summary>
    public int LoadPlugins(string Path)
    {
        int result = default(int);
        int i = default(int);
        string s = default(string);
        FileInfo f = default(FileInfo);
        string[] files = null;
        s = null;
        f = null;
        // Cleared before the existence check, so a failed call also leaves the list empty.
        colAvailablePlugins.Clear();
        if (!Directory.Exists(Path))
        {
            result = -1;
        }
        else
        {
            files = Directory.GetFiles(Path);
            for (i = 0; i < files.Length; i++)
            {
                s = files[i];

                f = new FileInfo(s);
                // The comparison ignores case, so both Viewer.DLL and viewer.dll are tried.
                if (f.Extension.Equals(".dll", StringComparison.OrdinalIgnoreCase))
                    AddPlugin(s);
            }
            if (colAvailablePlugins.Count < 1)
                result = -1;
            else
                result = 1;
        }
        return result;
    }
    private void AddPlugin(string FileName)
    {
        AvailablePlugin pluginInfo = default(AvailablePlugin);
        int i = default(int);
        Type objType = default(Type);
        Assembly asm = null;
        IPlugin result;
        Type[] types = null;
        objType = null;
        result = null;
        bool Cancel = default(bool);
        pluginInfo = null;
        string exts = "";
        try
        {
            asm = Assembly.LoadFrom(FileName);
            if (asm != null)
            {
                types = asm.GetExportedTypes();
                for (i = 0; i < types.Length; i++)
                {
                    objType = types[i];
                    if (objType.IsPublic && !objType.IsAbstract)
                    {
                        Cancel = false;
                        try
                        {
                            // Throws for a type that lacks a public parameterless constructor or
                            // does not implement IPlugin; the flag then skips that type and the
                            // loop moves on.
                            result = (IPlugin)Activator.CreateInstance(objType);
                        }
                        catch (Exception)
                        {
                            Cancel = true;
                        }
                        if (!Cancel && result != null)
                        {
                            // If Initialize throws, the outer catch ends work on the whole file,
                            // so this plug-in is not added and the later types in the same
                            // assembly are not tried.
                            pluginInfo = new AvailablePlugin();
                            pluginInfo.AssemblyPath = FileName;
                            pluginInfo.Instance = result;
                            //initialize
                            pluginInfo.Instance.Initialize();
                            //save
                            colAvailablePlugins.Add(pluginInfo);
                            exts = pluginInfo.Instance.Extension(1);
                            pluginInfo = null;
                        }
                    }
                }
                asm = null;
            }
        }
        catch (Exception) { }   // not a .NET assembly: no plug-in in it
    }
}
