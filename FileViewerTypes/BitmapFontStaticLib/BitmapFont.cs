/*
 * Holds the window size shared by the bitmap font code and sets up the font. Initialize records
 * the width and height, then calls LoadGLTexture and runs BuildFont only when that returns true,
 * showing a message box otherwise. LoadBMP finds a bitmap by trying the name as given, then a Data
 * folder, then a Data folder three directories up.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Drawing;
using System.Windows.Forms;



namespace BitmapFontStaticLib
{
    public partial class BitmapFont
    {
        private static int loop;

        private static int fontbase = -1;      // Base Display List For The Font Set

        /// <summary>
        /// Reads and writes glWndHeight, the same field Initialize sets.
        /// </summary>
        public static int Height
        {
            get
            {
                return glWndHeight;
            }
            set
            {
                glWndHeight = value;
            }
        }

        static int glWndWidth = 0;
        
        public static int Width
        {
            get
            {
                return glWndWidth;
            }
            set
            {
                glWndWidth = value;
            }
        }

        static int glWndHeight = 0;			// Holds Window Height

        public static void Initialize(int w, int h)
        {
            glWndWidth = w;	// Store Window Width
            glWndHeight = h;	// Store Window Height

            if (LoadGLTexture() == false)
            {
                MessageBox.Show("Could not load textures ",
                                   "BitmapFont::Initialize" );
            }
            else
            {
                BuildFont();				// Build The Font
            }

        }

        private static Bitmap LoadBMP(String fileName)		// Loads A Bitmap Image
        {
            String relativeFileName, parentFileName;

            relativeFileName = null;
            parentFileName = null;
            
            // A null or empty name returns null with no file lookup and no message.
            if (fileName == null || fileName == String.Empty)
            {
                return null;
            }

            relativeFileName = String.Format("Data{0}{1}",
                                             Path.DirectorySeparatorChar.ToString(),
                                             fileName);

            // For "font.bmp" with a '/' separator this gives "../../../Data/font.bmp".
            parentFileName = String.Format("{0}{1}{0}{1}{0}{1}Data{1}{2}",
                                             "..",
                                             Path.DirectorySeparatorChar.ToString(),
                                             fileName);

            // The message appears only when none of the three paths exists; the null return lets
            // the caller see the failure.
            if(File.Exists(fileName) == false &&
                File.Exists(relativeFileName) == false &&
                File.Exists(parentFileName) == false)
            {
                MessageBox.Show("Could not load textures " + fileName + " or \n " +
                                relativeFileName + " or \n " +
                                parentFileName,
                                "BitmapFont::LoadBMP");
                return null;
            }

            // The order of checks sets precedence: the name as given wins over both Data paths.
            if (File.Exists(fileName))
            {
                return new Bitmap(fileName);
            }
            else if (File.Exists(relativeFileName))
            {
                return new Bitmap(relativeFileName);
            }
            else if (File.Exists(parentFileName))
            {
                return new Bitmap(parentFileName);
            }

            // Reached only if File.Exists changed its answer between the earlier check and these.
            return null;
        }
    }
}
