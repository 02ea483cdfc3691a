using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GLDemo.Tests
{
    /// <summary>
    /// Windows Forms and GL contexts belong to the thread that made them: every test that opens a
    /// window or draws runs its body on this one thread. Also reaches the program's private members.
    /// </summary>
    public static class Gui
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Gui()
        {
            Thread t = new Thread(() => { foreach (Action a in queue.GetConsumingEnumerable()) a(); });
            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
        }

        public static void Run(Action body)
        {
            Exception failure = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { failure = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        // A shown GLDemo window. Form1_Load looks for Plugins beside the running exe, which under the
        // test host is the host's own folder: its work is done here on the Plugins folder beside GLDemo.exe.
        public static Form1 OpenForm()
        {
            Form1 form = new Form1();
            form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "Form1_Load");
            PluginServices plugins = Field<PluginServices>(typeof(Form1), "Plugins");
            string dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
            Assert.Equal(1, plugins.LoadPlugins(dir + "\\Plugins"));
            typeof(Form1).GetField("fileImportFilter", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(form, Call(form, "CreateFilenameFilterString", "import"));
            form.Show();
            Application.DoEvents();
            return form;
        }

        // Draws a frame of the form and reads it back (Mesa keeps the back buffer across the swap; the front reads black).
        public static unsafe byte[] Frame(Form1 form)
        {
            Call(form, "DrawView");
            int[] vp = new int[4];
            Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
            byte[] pixels = new byte[vp[2] * vp[3] * 4];
            Module1.glReadBuffer(0x0405 /* GL_BACK */);
            fixed (byte* p = pixels)
                Module1.glReadPixels(0, 0, vp[2], vp[3], 0x1908 /* GL_RGBA */, 0x1401 /* GL_UNSIGNED_BYTE */, p);
            return pixels;
        }

        public static T Field<T>(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return (T)f.GetValue(o is Type ? null : o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }
}
