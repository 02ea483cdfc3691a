/*
 * Holds one shared palette instance and a timer slot that starts null.
 */
namespace FileViewer
{
    public class Global
    {
        static public CustomColors colorCollection = new CustomColors();

        static public System.Windows.Forms.Timer Timer;
    }
}
