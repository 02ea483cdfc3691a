using System.Collections.Generic;
using GeometryInterface;

namespace PluginInterface
{
    // Import plug-in interface (C#): every public type in a DLL of the Plugins folder that implements it is loaded.
    public interface IPlugin
    {
        IPluginHost GetHost();
        void SetHost(IPluginHost host);
        string Type();
        string Extension(int index);
        int ExtensionCount();
        string Name();
        string Description(int index);
        string Author();
        string Version();
        int BytesRead();
        int FileSizeBytes();
        bool DoImport(string filePath, List<IModel> models);
        bool DoImport(string filePath, IModel model);
        bool DoExport(string filePath, List<IModel> models);
        bool DoExport(string filePath, IModel model);
        void Initialize();
    }

    // The program that hosts the plug-ins.
    public interface IPluginHost
    {
    }
}
