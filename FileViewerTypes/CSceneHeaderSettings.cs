using FileViewerTypes;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing.Imaging;

using Microsoft.Win32;

using OpenTK;
using OpenTK.Platform;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using FileViewer;

namespace FileViewerTypes
{
    /** singleton interface for proper navigation 
    // http://www.dofactory.com/Patterns/PatternSingleton.aspx 
    // for now .. static class thanks to c4 cast
    // to break dependencies
    */
    public static class CSceneHeaderSettings
    {
        private static List< string > m_header = null;

        public static List< string > Header
        {
            get {
                if ( m_header == null )
                    m_header = new List< string >();

                return m_header;
            }
        }
        
    }   
}
