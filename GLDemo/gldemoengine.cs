/*
 * Checks OpenGL extension support and draws colored wireframe boxes. InitialiseGLCAPS looks up the
 * vertex buffer object extension in the current context's extension string and stores the result
 * in Module1.IS_VERTEX_BUFFER_SUPPORTED. The search uses small helpers over null-terminated byte
 * strings and accepts only whole space-separated names. The box methods set line width, color and
 * state, then share DrawBoxEdges.
 */
using System;
using System.Runtime.InteropServices;
using glRenderer;

public class gldemoengine
{
    const uint GL_EXTENSIONS = 0x1F03;

    /// <summary>
    /// glGetString returns a driver-owned null-terminated string and needs a context current on the
    /// calling thread.
    /// </summary>
    [DllImport("opengl32.dll")]
    static extern unsafe byte* glGetString(uint name);

    bool m_bInitialized;
    IntPtr m_hDC;
    IntPtr m_hGLRC;
    IntPtr m_hWnd;
    int m_nWidth;
    int m_nHeight;
    bool m_bLighting;
    uint m_BindTexId;

    public gldemoengine()
    {
    }

    // Decides, from the current context's extensions, whether models use vertex buffer objects.
    public unsafe void InitialiseGLCAPS()
    {
        // The trailing NUL makes the bytes a C string, and fixed pins the array while its address
        // is in use.
        byte[] name = System.Text.Encoding.ASCII.GetBytes("GL_ARB_vertex_buffer_object\0");
        fixed (byte* p = name)
        {
            Module1.IS_VERTEX_BUFFER_SUPPORTED = IsOpenGLExtensionSupported(null, (sbyte*)p);
        }
        m_bInitialized = true;
    }

    /// <summary>
    /// Names containing a space, and empty names, are rejected; a null list means the current
    /// context's GL_EXTENSIONS string. A hit counts only if it starts the list or follows a space,
    /// and ends at a space or the terminator; otherwise the search resumes after it. For example,
    /// in "GL_ARB_vertex_buffer_object_x GL_ARB_vertex_buffer_object" the first hit ends at '_' and
    /// is skipped, and the second matches.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsOpenGLExtensionSupported(byte* extensions, sbyte* szTargetExtension)
    {
        byte* where;
        byte* terminator;
        byte* start;
        byte* extList;

        // Extension names contain no spaces
        where = (byte*)FindChar(szTargetExtension, (sbyte)' ');
        if (where != null || *szTargetExtension == 0)
            return false;

        if (extensions == null)
            extList = glGetString(GL_EXTENSIONS);
        else
            extList = extensions;

        // Look for a whole-word match in the space separated list
        start = extList;
        for (;;)
        {
            where = FindString(start, szTargetExtension);
            if (where == null)
                break;
            terminator = where + StringLength(szTargetExtension);
            if (where == start || *(where - 1) == (byte)' ')
            {
                if (*terminator == (byte)' ' || *terminator == 0)
                    return true;
            }
            start = terminator;
        }
        return false;
    }

    static unsafe sbyte* FindChar(sbyte* text, sbyte c)
    {
        for (; *text != 0; text++)
        {
            if (*text == c)
                return text;
        }
        return null;
    }

    static unsafe int StringLength(sbyte* text)
    {
        int length = 0;
        while (text[length] != 0)
            length++;
        return length;
    }

    /// <summary>
    /// Returns the first position where the whole pattern matches, or null; an empty pattern
    /// matches at the start.
    /// </summary>
    static unsafe byte* FindString(byte* text, sbyte* pattern)
    {
        if (*pattern == 0)
            return text;
        for (; *text != 0; text++)
        {
            int i = 0;
            while (pattern[i] != 0 && text[i] == (byte)pattern[i])
                i++;
            if (pattern[i] == 0)
                return text;
        }
        return null;
    }

    /// <summary>
    /// Vertices go to OpenGL as given, without a Y/Z swap. Texturing and lighting are off for a
    /// flat color and switched back on afterwards.
    /// </summary>
    public void DrawBoxGLV(float Rcolor, float Gcolor, float Bcolor, float x1, float x2, float y1, float y2, float z1, float z2)
    {
        Module1.glDisable(Module1.GL_TEXTURE_2D);
        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glLineWidth(1.0f);
        Module1.glColor3f(Rcolor, Gcolor, Bcolor);
        DrawBoxEdges(x1, x2, y1, y2, z1, z2);
        Module1.glEnable(Module1.GL_TEXTURE_2D);
        Module1.glEnable(Module1.GL_LIGHTING);
    }

    /// <summary>
    /// Color 1, 2 and 3 give red, green and blue; any other value keeps the current color.
    /// </summary>
    public void GLDrawBoxGL(int Color, float x1, float x2, float y1, float y2, float z1, float z2)
    {
        Module1.glDisable(Module1.GL_TEXTURE_2D);
        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glLineWidth(1.0f);
        if (Color == 1)
            Module1.glColor3f(1.0f, 0.0f, 0.0f);
        if (Color == 2)
            Module1.glColor3f(0.0f, 1.0f, 0.0f);
        if (Color == 3)
            Module1.glColor3f(0.0f, 0.0f, 1.0f);
        DrawBoxEdges(x1, x2, y1, y2, z1, z2);
        Module1.glEnable(Module1.GL_TEXTURE_2D);
        Module1.glEnable(Module1.GL_LIGHTING);
    }

    //bottom and top outlines, then the four vertical edges
    void DrawBoxEdges(float x1, float x2, float y1, float y2, float z1, float z2)
    {
        Module1.glBegin(Module1.GL_LINE_LOOP);
        Module1.glVertex3f(x1, y1, z1);
        Module1.glVertex3f(x2, y1, z1);
        Module1.glVertex3f(x2, y2, z1);
        Module1.glVertex3f(x1, y2, z1);
        Module1.glEnd();
        Module1.glBegin(Module1.GL_LINE_LOOP);
        Module1.glVertex3f(x1, y1, z2);
        Module1.glVertex3f(x2, y1, z2);
        Module1.glVertex3f(x2, y2, z2);
        Module1.glVertex3f(x1, y2, z2);
        Module1.glEnd();
        Module1.glBegin(Module1.GL_LINES);
        Module1.glVertex3f(x1, y1, z1);
        Module1.glVertex3f(x1, y1, z2);
        Module1.glVertex3f(x1, y2, z1);
        Module1.glVertex3f(x1, y2, z2);
        Module1.glVertex3f(x2, y1, z1);
        Module1.glVertex3f(x2, y1, z2);
        Module1.glVertex3f(x2, y2, z1);
        Module1.glVertex3f(x2, y2, z2);
        Module1.glEnd();
    }
}
