/*
 * Holds one rendering engine instance shared through a static field.
 */
namespace OpenGLDemo
{
    public class Global
    {
        public static gldemoengine GLEngine = new gldemoengine();
    }
}
