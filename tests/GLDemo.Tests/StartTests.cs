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
                    Assert.True(Module1.glGetString(0x1F02 /* GL_VERSION */) != null);

                    PluginServices plugins = Gui.Field<PluginServices>(typeof(Form1), "Plugins");
                    Assert.Equal(4, plugins.AvailablePlugins.Count);
                    string filter = Gui.Field<string>(form, "fileImportFilter");
                    foreach (string ext in new[] { "*.3ds", "*.im", "*.pm", "*.obj", "*.x" })
                        Assert.Contains(ext, filter);
                }
            });
        }
    }
}
