/*
 * Opens the main form inside Gui.Run and checks that it comes up with a current OpenGL context,
 * four plugins and their file extensions in the import filter; a second test checks that plugin
 * loading gets past a DLL that holds no assembly.
 */
using System.IO;
using System.Windows.Forms;
using glRenderer;
using Xunit;

namespace GLDemo.Tests
{
    public class StartTests
    {
        [Fact]
        public unsafe void WindowOpensWithGLContextPluginsAndFilter()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    OpenglViewport view = Gui.Field<OpenglViewport>(form, "m_OpenglView");
                    Assert.True(view.m_hglrc != null);
                    // glGetString returns null when no context is current, so a non-null version
                    // string shows the viewport's context is the current one.
                    Assert.True(Module1.glGetString(0x1F02 /* GL_VERSION */) != null);

                    PluginServices plugins = Gui.Field<PluginServices>(typeof(Form1), "Plugins");
                    Assert.Equal(4, plugins.AvailablePlugins.Count);
                    string filter = Gui.Field<string>(form, "fileImportFilter");
                    foreach (string ext in new[] { "*.3ds", "*.im", "*.pm", "*.obj", "*.x" })
                        Assert.Contains(ext, filter);
                }
            });
        }

        [Fact]
        public void PluginsLoadPastADllThatIsNoAssembly()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gldemo-plugins");
            Directory.CreateDirectory(dir);
            // The two bytes "MZ" start the file like a Windows executable but hold no assembly;
            // the real plugins copied in beside it overwrite any copies left from an earlier run.
            File.WriteAllText(Path.Combine(dir, "a native.dll"), "MZ");
            string plugins = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "Plugins");
            foreach (string f in Directory.GetFiles(plugins))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)), true);

            PluginServices services = new PluginServices();
            Assert.Equal(1, services.LoadPlugins(dir));
            Assert.Equal(4, services.AvailablePlugins.Count);
        }
    }
}
