using System;
using System.Runtime.InteropServices;

using FileViewerTypes;

public class Grid
{
    const int GRID_XYPLANE = 0x0001;
    const int GRID_XZPLANE = 0x0010;
    const int GRID_ZYPLANE = 0x0100;

    int NumVerts, NumLines;

    // for tesselating the grid

    public int m_TesselateGrid;	// not sure if tessellation works properly

	public int m_GridAxis;			// which axis to draw grid 
    public double m_fGridlineSpacing;			// base linewidth
    public double m_fNumSubGridsPerMajGrid;			// subgridlines per innergridline
    public double m_fTotalGridWidth;	// make it large enough to always draw gridlines 
    // to max civisible window
    public double m_TotalNumSubGrids;	// total number of gridlines in grid space
    public double m_NumMajGrids;			// total number of gridline subsets in total 
    // grid span
    public float m_fScaleMultiplier;	// a guess-timated scale factor sufficent for 
    // higher resolution display windows not to see 0-chord thru 0-chord
    public Vector3 m_GridColor;
    public Vector3 m_MajGridColor;
    public Vector3 m_SubGridColor;

    // values used in ortho transformation scaling calculations

    public double m_fCurGridSpacing; // outer axis grid basewidth unit spacing; 
    // unit terminator value - was float
    public float m_fMaxGridWidth;
    public float m_fMinGridWidth;

    // go smaller when the axes are closer together and discrimination is useful - like with
    // helicopter rotor axis - may be specific to this app
    public bool bInhibitMinGridSpacing;

    //
    // constructor
    //
    public Grid()
    {
        m_GridColor = new Vector3(0.2f, 0.2f, 0.2f);
        m_SubGridColor = new Vector3(m_GridColor.X * 2.5f, m_GridColor.Y * 2.5f, m_GridColor.Z * 2.5f);
        m_MajGridColor = new Vector3(m_GridColor.X * 1.8f, m_GridColor.Y * 1.8f, m_GridColor.Z * 1.8f);
        m_GridAxis = GRID_XYPLANE;
        m_fGridlineSpacing = 1;
        m_fCurGridSpacing = m_fGridlineSpacing;
        m_fNumSubGridsPerMajGrid = 10;
        m_NumMajGrids = 10;
        m_fScaleMultiplier = (float)m_NumMajGrids * 0.8f;
        m_TotalNumSubGrids = m_fNumSubGridsPerMajGrid * m_NumMajGrids;
        m_fMaxGridWidth = (float)(m_fCurGridSpacing * m_fNumSubGridsPerMajGrid *
              m_fScaleMultiplier);
        m_fMinGridWidth = (float)(m_fMaxGridWidth / m_fNumSubGridsPerMajGrid);
        m_fTotalGridWidth = m_fCurGridSpacing * m_fNumSubGridsPerMajGrid * m_NumMajGrids;
        m_TesselateGrid = 0;

        bInhibitMinGridSpacing = false;
    }

    public uint GetSubGridColorArgb ()
    {
        uint retcolor;

        System.Drawing.Color gridcolor = System.Drawing.Color.FromArgb(
            (int)(m_SubGridColor.X * 255),
            (int)(m_SubGridColor.Y * 255),
            (int)(m_SubGridColor.Z * 255)
            );

        retcolor = (uint)gridcolor.ToArgb();

        return retcolor;
    }

    public uint GetMajGridColorArgb()
    {
        uint retcolor;

        System.Drawing.Color gridcolor = System.Drawing.Color.FromArgb(
            (int)(m_MajGridColor.X * 255),
            (int)(m_MajGridColor.Y * 255),
            (int)(m_MajGridColor.Z * 255)
            );

        retcolor = (uint)gridcolor.ToArgb();

        return retcolor;
    }

    public uint GetGridColorArgb()
    {
        uint retcolor;

        System.Drawing.Color gridcolor = System.Drawing.Color.FromArgb(
            (int)(m_GridColor.X * 255),
            (int)(m_GridColor.Y * 255),
            (int)(m_GridColor.Z * 255)
            );

        retcolor = (uint)gridcolor.ToArgb();

        return retcolor;
    }

    public ValueType GetGridColor()
    {
        ValueType gridcol;

        System.Drawing.Color gridcolor = System.Drawing.Color.FromArgb(
                                (int)(m_GridColor.X * 255), (int)(m_GridColor.Y * 255),
                                (int)(m_GridColor.Z * 255));

        gridcol = gridcolor as ValueType;

        return gridcol;
    }

    public void SetSpacing(double theSpaceUnits)
    {
        m_fGridlineSpacing = theSpaceUnits;

        m_fCurGridSpacing = m_fGridlineSpacing;
    }

    public double GetSpacing()
    {
        return m_fGridlineSpacing;
    }

    public double GetCurSpacing()
    {
        if (m_fCurGridSpacing > ( m_fGridlineSpacing * 100000))
        {
            m_fCurGridSpacing = ( m_fGridlineSpacing * 100000);
        }
        return (m_fCurGridSpacing);
    }


    public void SetMinGridSpace ([MarshalAsAttribute(UnmanagedType.U1)]bool bInhibitMinSpace)
    {
        bInhibitMinGridSpacing = bInhibitMinSpace;
    }

    public uint GetMinGridSpace()
    {
        return (bInhibitMinGridSpacing ? (uint)1 : (uint)0);
    }

    public void SetNumberMajGridLines(int theNumberOfLines)
    {
        m_fNumSubGridsPerMajGrid = theNumberOfLines;
        m_TotalNumSubGrids = m_fNumSubGridsPerMajGrid * m_NumMajGrids;
        m_fMaxGridWidth = (float) (m_fCurGridSpacing * m_fNumSubGridsPerMajGrid *
                            m_fScaleMultiplier);
        m_fMinGridWidth = (float)(m_fMaxGridWidth / m_fNumSubGridsPerMajGrid);
        m_fTotalGridWidth = m_fCurGridSpacing * m_fNumSubGridsPerMajGrid * m_NumMajGrids;
    }

    public uint GetNumberMajGridLines()
    {
        return (uint) m_fNumSubGridsPerMajGrid;
    }

    public void SetAxis(int theAxis)
    {
        m_GridAxis = theAxis;
    }

    /**************************************************************
*
*
*	Function: DrawGrid() 
*
*   Description:  Draws grid arrays (3 axis available); first parameter
*   defines which axis to use as the axis normal to the grid plane.
*
*
*
***************************************************************/

    public void DrawGrid(int plane)
    {
        m_GridAxis = plane;

        double axislinewidth = m_fTotalGridWidth;

        double i = 0.0, j = 0.0, k = 0.0;

        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glDisable(Module1.GL_LINE_SMOOTH);
        Module1.glDisable(Module1.GL_TEXTURE_2D);
 
        Module1.glLineWidth(1.0f);
        
        // set up latitude and longitude lines parallel to Y-Z and X-Z plane
        Module1.glBegin(Module1.GL_LINES);

        // these for-loops starting at center and moving left to right/bottom to top
        //  
        // XY Plane 
        if ((plane & GRID_XYPLANE) != 0)
        {
            int mgridcounter = 0;

            for (i = -axislinewidth; i <= axislinewidth; i += m_fCurGridSpacing)
            {
                if (i <= 1.0e-6f && i > -1.0e-6f)
                {
                    Module1.glColor3f(m_GridColor.X, m_GridColor.Y, m_GridColor.Z);
                    mgridcounter = 0;
                }
                else if (mgridcounter == m_fNumSubGridsPerMajGrid)
                {
                    Module1.glColor3f(m_MajGridColor.X, m_MajGridColor.Y, m_MajGridColor.Z);
                    mgridcounter = 0;
                }
                else
                {
                    Module1.glColor3f(m_SubGridColor.X, m_SubGridColor.Y, m_SubGridColor.Z);
                }

                Module1.glVertex3f(-(float)axislinewidth, 0.0f, (float)i);	// -y to y
                Module1.glVertex3f((float)axislinewidth, 0.0f, (float)i);
                Module1.glVertex3f((float)i, 0.0f, -(float)axislinewidth);	// left to right
                Module1.glVertex3f((float)i, 0.0f, (float)axislinewidth);
                mgridcounter++;
            }
        }

        // XZ Plane
        if ((plane & GRID_XZPLANE) != 0)
        {
            int mgridcounter = 0;

            for (j = -axislinewidth; j <= axislinewidth; j += m_fCurGridSpacing)
            {
                if (j <= 1.0e-6f && j > -1.0e-6f)
                {
                    Module1.glColor3f(m_GridColor.X, m_GridColor.Y, m_GridColor.Z);
                    mgridcounter = 0;
                }
                else if (mgridcounter == m_fNumSubGridsPerMajGrid)
                {
                    Module1.glColor3f(m_MajGridColor.X, m_MajGridColor.Y, m_MajGridColor.Z);
                    mgridcounter = 0;
                }
                else
                {
                    Module1.glColor3f(m_SubGridColor.X, m_SubGridColor.Y, m_SubGridColor.Z);
                }

                Module1.glVertex3f(-(float)axislinewidth, (float)j, 0.0f);	// -y to y
                Module1.glVertex3f((float)axislinewidth, (float)j, 0.0f);
                Module1.glVertex3f((float)j, -(float)axislinewidth, 0.0f);	// left to right
                Module1.glVertex3f((float)j, (float)axislinewidth, 0.0f);
                mgridcounter++;
            }
        }

        // YZ Plane
        if ((plane & GRID_ZYPLANE) != 0)
        {
            int mgridcounter = 0;

            for (k = -axislinewidth; k <= axislinewidth; k += m_fCurGridSpacing)
            {
                if (k <= 1.0e-6f && k > -1.0e-6f)
                {
                    Module1.glColor3f(m_GridColor.X, m_GridColor.Y, m_GridColor.Z);
                    mgridcounter = 0;
                }
                else if (mgridcounter == m_fNumSubGridsPerMajGrid)
                {
                    Module1.glColor3f(m_MajGridColor.X, m_MajGridColor.Y, m_MajGridColor.Z);
                    mgridcounter = 0;
                }
                else
                {
                    Module1.glColor3f(m_SubGridColor.X, m_SubGridColor.Y, m_SubGridColor.Z);
                }

                Module1.glVertex3f(0.0f, -(float)axislinewidth, (float)k);	// -y to y
                Module1.glVertex3f(0.0f, (float)axislinewidth, (float)k);
                Module1.glVertex3f(0.0f, (float)k, -(float)axislinewidth);	// left to right
                Module1.glVertex3f(0.0f, (float)k, (float)axislinewidth);
                mgridcounter++;
            }
        }

        Module1.glEnd();
        Module1.glEnable(Module1.GL_TEXTURE_2D);
        Module1.glEnable(Module1.GL_LIGHTING);
    }


    // this function is designed to scale gridlines so they reach (approximately, anyway) 
    // to the edge of the window, or close enough to it (we want to stop scaling at some point)
    // so that it doesn't turn to mud in the middle of the screen. Since the grid uses 
    // relatively small values, it doesn't need to span to the edge of a large window, even
    // though it might be logically be a good idea to do so when the camera excurses a live
    // grid
    //
    public int ScaleGridPersp(float vpwidth, float majgrid8width)
    {
        m_TesselateGrid = 0;

        if (vpwidth >= majgrid8width)
        {
            m_TesselateGrid = -1;
        }
        else if (vpwidth < (majgrid8width / m_fNumSubGridsPerMajGrid))
        {
            m_TesselateGrid = 1;	// going down
        }

        // two cases - line width below inner grid limit (tesselate larger)
        // - line width above outer grid limit (tesselate smaller)
        if (m_TesselateGrid == -1)
        {
            m_fCurGridSpacing = m_fNumSubGridsPerMajGrid * m_fCurGridSpacing;	// set line width to larger (tesselate)
        }
        else if (m_TesselateGrid == 1)
        {
            m_fCurGridSpacing = m_fCurGridSpacing / m_fNumSubGridsPerMajGrid;	// set line width to smaller (go in)
        }

        m_fTotalGridWidth = (m_fCurGridSpacing * m_TotalNumSubGrids); // make it large enough to always draw gridlines 

        return m_TesselateGrid;
    }

    // this function is designed to scale gridlines so they reach (approximately, anyway) 
    // to the edge of the window, or close enough to it (we want to stop scaling at some point)
    // so that it doesn't turn to mud in the middle of the screen. Since the grid uses 
    // relatively small values, it doesn't need to span to the edge of a large window, even
    // though it might be logically be a good idea to do so when the camera excurses a live
    // grid
    //
    public int ScaleGridOrtho(float fCurGridWidth)
    {
        m_TesselateGrid = 0;

        if (fCurGridWidth > m_fMaxGridWidth && fCurGridWidth != 0.0)
        {
            m_TesselateGrid = -1;
        }
        else if (fCurGridWidth < m_fMinGridWidth && fCurGridWidth != 0.0)
        {
            // force at least the finest resolution (where the axes intersect, for instance)
            // it doesn't make sense to allow the grid to imply smaller sizes to denote altitude
            // over several different scales with just this display. That would be sensible if 
            // w were accessing much larger dimensions - kilometers - and had several scaling
            // factors to cover cm's - but with the grid like this I think any size that is smaller 
            // than the scale denoted by the main axes is redundant.
            //
            if (bInhibitMinGridSpacing)
            {
                if (m_fCurGridSpacing <= m_fGridlineSpacing)
                {
                    m_fCurGridSpacing = m_fGridlineSpacing;
                    m_TesselateGrid = 0;
                }
                else
                {
                    m_TesselateGrid = 1;
                }
            }
            else
            {
                m_TesselateGrid = 1;
            }

        }

        // two cases - line width below inner grid limit (tesselate larger)
        // - line width above outer grid limit (tesselate smaller)
        if (m_TesselateGrid == -1)
        {
            m_fCurGridSpacing = m_fNumSubGridsPerMajGrid * m_fCurGridSpacing;	// set line width to larger (tesselate)
            {
                m_fMaxGridWidth = (float) (m_fNumSubGridsPerMajGrid * m_fCurGridSpacing * m_fScaleMultiplier);
                m_fMinGridWidth = (float)(m_fMaxGridWidth / m_fNumSubGridsPerMajGrid);
                m_fTotalGridWidth = (m_fCurGridSpacing * m_TotalNumSubGrids); // make it large enough to always draw gridlines 
            }
        }
        else if (m_TesselateGrid == 1)
        {
            m_fCurGridSpacing = m_fCurGridSpacing / m_fNumSubGridsPerMajGrid;	// set line width to smaller (go in)
            {
                m_fMaxGridWidth = (float) (m_fNumSubGridsPerMajGrid * m_fCurGridSpacing * m_fScaleMultiplier);
                m_fMinGridWidth = (float)(m_fMaxGridWidth / m_fNumSubGridsPerMajGrid);
                m_fTotalGridWidth = (m_fCurGridSpacing * m_TotalNumSubGrids); // make it large enough to always draw gridlines 
            }
        }

        return m_TesselateGrid;
    }

    public float GridSize
    {
        get
        {
            float curgridsize = (float)m_fCurGridSpacing;
            return curgridsize;
        }
        set
        {
            m_fCurGridSpacing = value;
        }
    }

    public float MajorGridSize
    {
        get
        {
            float majgridsize = (float)(m_fCurGridSpacing * m_fNumSubGridsPerMajGrid);
            return majgridsize;
        }
        set
        {
        }
    }
}
