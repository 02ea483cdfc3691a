/*
 * Wraps fixed-function OpenGL calls made through Module1. One method checks whether a driver
 * extension name appears as a whole word in the extensions string. Two routines draw an
 * axis-aligned wireframe box from its min and max corners; each switches texturing and lighting
 * off so the lines show a flat colour, draws rectangles at z1 and z2 plus four joining edges, then
 * switches both back on. They need a current GL context and must not be called between glBegin and
 * glEnd.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

public class glengine
{
	#region Variables
	private bool			m_bInitialized = false;			// Did Initialization Occur?
	private unsafe HDC__*		m_hDC;							// Device Context
	private unsafe HGLRC__*	        m_hGLRC;						// Rendering Context
	private unsafe HWND__*		m_hWnd;							// Display Context
	private int				m_nWidth;						// Display Width
	private int				m_nHeight;						// Display Height

	private bool			m_bLighting = false;			// Lighting = false
    
    private uint m_BindTexId;
	#endregion Variables
    
	#region Constructors (1)
	public glengine()
    {
    }
	#endregion Constructors

	#region Methods (3)
	// Public Methods (3) 

	[return:MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsOpenGLExtensionSupported(byte* extensions, sbyte* szTargetExtension)
	{
		byte* pszStart;
		byte* pszWhere, pszTerminator;

		// Extension names should not have spaces
		pszWhere = (byte*)Module1.strchr( szTargetExtension, UTF8Encoding.UTF8.GetBytes(" ")[0] );
		// A target holding a space could never match a single space-separated name, and an empty
		// one would match anywhere, so both are rejected early.
		if (pszWhere!=null || *szTargetExtension == 0)
			return false;

		// Get Extensions String
		if (extensions==null)
			extensions = Module1.glGetString(Module1.GL_EXTENSIONS);
		// Search The Extensions String For An Exact Copy
		pszStart = extensions;
		// A null extensions pointer makes the method read GL_EXTENSIONS itself, which needs a
		// current context. The loop accepts a hit only if it starts the string or follows a space,
		// and ends at a space or the terminating zero; otherwise it searches on past it. Looking
		// for GL_ARB_foo in "GL_ARB_foobar GL_ARB_foo", a hit whose next byte is 'b' is skipped
		// and the later one returns true.
		for (;;)
		{
			pszWhere = (byte*)Module1.strstr((sbyte*)pszStart, szTargetExtension );
			if (pszWhere == null)
			    break;
		    pszTerminator = pszWhere + Module1.strlen( szTargetExtension );
		    if (pszWhere == pszStart || *( pszWhere - 1 ) == UTF8Encoding.UTF8.GetBytes(" ")[0])
		        if (*pszTerminator == UTF8Encoding.UTF8.GetBytes(" ")[0] || *pszTerminator == 0 )
					return true;
			// Resuming at the end of a rejected hit keeps the scan moving forward, so the loop
			// ends.
			pszStart = pszTerminator;
		}
		return false;
	}

  /// <summary>
  /// Draws the box in the given colour, each component 0 to 1, such as the values RandR, RandG and
  /// RandB return.
  /// </summary>
  public void DrawBoxGLV(float Rcolor, float Gcolor, float Bcolor, float x1, float x2, float y1, float y2, float z1, float z2)
  {
    	Module1.glDisable(Module1.GL_TEXTURE_2D);
	Module1.glDisable( Module1.GL_LIGHTING) ;

	Module1.glLineWidth(1f);
	Module1.glColor3f( Rcolor, Gcolor, Bcolor);

	// Rectangle at z1; GL_LINE_LOOP closes the fourth side back to the first vertex.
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
     	
	Module1.glBegin(Module1.GL_LINES); //Note GL_LINES - each pair of vertices is a separate line
	Module1.glVertex3f(x1, y1, z1);
	Module1.glVertex3f(x1, y1, z2);
	Module1.glVertex3f(x1, y2, z1);
	Module1.glVertex3f(x1, y2, z2);
     	
	Module1.glVertex3f(x2, y1, z1);
	Module1.glVertex3f(x2, y1, z2);
	Module1.glVertex3f(x2, y2, z1);
	Module1.glVertex3f(x2, y2, z2);
	Module1.glEnd();

 	// Re-enabled unconditionally, so a caller that had either state off finds it on afterwards.
 	Module1.glEnable(Module1.GL_TEXTURE_2D);
	Module1.glEnable( Module1.GL_LIGHTING) ;

  }
  
  /// <summary>
  /// Colour is a code: 1 is red, 2 green and 3 blue; any other value leaves whatever colour GL was
  /// last given.
  /// </summary>
  public void GLDrawBoxGL(int Color, float x1, float x2, float y1, float y2, float z1, float z2)
  {
    	Module1.glDisable(Module1.GL_TEXTURE_2D);
	Module1.glDisable( Module1.GL_LIGHTING) ;

	Module1.glLineWidth(1f);
	if (Color == 1)
	{
		Module1.glColor3f(1f,0,0);
	}
	if (Color == 2)
	{
		Module1.glColor3f(0f,1f,0);
	}
	if (Color == 3)
	{
		Module1.glColor3f(0,0,1f);
	}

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
     	
	Module1.glBegin(Module1.GL_LINES); //Note GL_LINES - each pair of vertices is a separate line
	Module1.glVertex3f(x1, y1, z1);
	Module1.glVertex3f(x1, y1, z2);
	Module1.glVertex3f(x1, y2, z1);
	Module1.glVertex3f(x1, y2, z2);
     	
	Module1.glVertex3f(x2, y1, z1);
	Module1.glVertex3f(x2, y1, z2);
	Module1.glVertex3f(x2, y2, z1);
	Module1.glVertex3f(x2, y2, z2);
	Module1.glEnd();

 	// Same unconditional re-enable as DrawBoxGLV.
 	Module1.glEnable(Module1.GL_TEXTURE_2D);
	Module1.glEnable( Module1.GL_LIGHTING) ;

  }
  #endregion Methods
}
