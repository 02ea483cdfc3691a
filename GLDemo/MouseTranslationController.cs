/*
 * Drags a 3D point with the mouse by intersecting a screen ray with a plane and keeping only the
 * coordinates the active constraint allows. Initialize places the plane, the point and the last
 * point at the start position. Each Update casts a new ray, moves the point to the hit, moves the
 * plane along with it and stores the step since the previous call in Displacement.
 * SetPlaneOrientation chooses a plane in which the free axes can move, and
 * ApplyTranslationConstraint filters the hit. The ray and plane are owned here and changed in
 * place.
 */
using FileViewerTypes;

public partial class MouseTranslationController
{
    /// <summary>
    /// MF_XYZ, MF_XZ and MF_YZ have the same values as the AXES_ codes that SetPlaneOrientation
    /// pairs them with.
    /// </summary>
    const uint MF_X = 0;
    const uint MF_Y = 1;
    const uint MF_Z = 2;
    const uint MF_XYZ = 3;
    const uint MF_XZ = 4;
    const uint MF_YZ = 5;

    const uint AXES_XYZ = Plane.AXES_XYZ;
    const uint AXES_XZY = Plane.AXES_XZY;
    const uint AXES_YZX = Plane.AXES_YZX;

    Ray ray;
    Plane plane;
    Vector3 position;
    uint translationConstraint;
    Vector3 displacement;
    Vector3 lastposition;

    
  // Constructors
    //  
    public MouseTranslationController()
    {
        // Starts unconstrained, with a horizontal plane through the origin whose normal is along
        // Z.
        TranslationConstraint = MF_XYZ;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        ray = new Ray();
        CreatePlane();
        displacement = new Vector3(0.0f, 0.0f, 0.0f);
        lastposition = new Vector3(0.0f, 0.0f, 0.0f);
    }     
    protected void CreatePlane()
    {
        Vector3 pos;
        Vector3 norm;
        pos = new Vector3(0.0f, 0.0f, 0.0f);
        norm = new Vector3(0, 0, 1.0f);
        plane = new Plane(norm, pos, AXES_XYZ);
    }
//  Given (x, y) screen coordinates, create a ray which runs through the 3D model
// and enters the screen exactly at (x, y) .  
    protected void CreateRay(int x2D, int y2D)
    {          
       ray.Generate3DRay(x2D, y2D);
    }  
    /// <summary>
    /// For a single axis, the normal is the ray direction p0 - p1 with that axis's component set to
    /// zero, so the plane contains the axis and faces the viewer as far as it can. For example,
    /// MF_X with p0 - p1 = (2, 3, 4) gives the normal (0, 3, 4). The two-axis cases use a fixed
    /// normal, and any other code, including MF_XYZ, uses Z. The ray must already be generated.
    /// </summary>
    protected void SetPlaneOrientation( uint theTranslationConstraint)
    {
        Vector3 temp1;
        Vector3 temp2;
        Vector3 temp3;
        temp1 = null;
        temp2 = null;
        temp3 = null;
        if (theTranslationConstraint == MF_X)
        {
            temp1 = Vector3.Zero(); 
            temp1 = ray.p0 - ray.p1;
            plane.AxesAlignment = AXES_XYZ;
            plane.Normal.X = 0.0f;
            plane.Normal.Y = temp1.Y;
            plane.Normal.Z = temp1.Z;
        } 
        else if (theTranslationConstraint == MF_Y) 
        {
            temp2 = Vector3.Zero(); 
            temp2 = ray.p0 - ray.p1;
            plane.AxesAlignment = AXES_XYZ;
            plane.Normal.X = temp2.X;
            plane.Normal.Y = 0.0f;
            plane.Normal.Z = temp2.Z;
        }
        else if (theTranslationConstraint == MF_Z)
        {
            temp3 = Vector3.Zero(); 
            temp3 = ray.p0 - ray.p1;
            plane.AxesAlignment = AXES_XZY;
            plane.Normal.X = temp3.X;
            plane.Normal.Y = temp3.Y;
            plane.Normal.Z = 0.0f;
        }
        else if (theTranslationConstraint ==  MF_XZ)
        {
           plane.AxesAlignment = AXES_XZY;
           plane.Normal.X =  0.0f;
           plane.Normal.Y =  1.0f;
           plane.Normal.Z =  0.0f;
        } 
       else if (theTranslationConstraint ==  MF_YZ)
       {
          plane.AxesAlignment = AXES_YZX;
          plane.Normal.X =  1.0f;
          plane.Normal.Y =  0.0f;
          plane.Normal.Z =  0.0f;
       }
       else
       {
          plane.AxesAlignment = AXES_XYZ;
          plane.Normal.X =  0.0f;
          plane.Normal.Y =  0.0f;
          plane.Normal.Z =  1.0f;
       }
    }
    /// <summary>
    /// Single-axis modes copy one coordinate and keep the other two, and every other code copies
    /// all three. For example, MF_X with position (1, 2, 3) and hit (5, 6, 7) gives (5, 2, 3).
    /// </summary>
    protected void ApplyTranslationConstraint(Vector3 intersectPos)
    {
        if (TranslationConstraint == MF_X)
            position.X = intersectPos.X;
        else if (TranslationConstraint == MF_Y)
            position.Y = intersectPos.Y;
        else if (TranslationConstraint == MF_Z)
            position.Z = intersectPos.Z;
        else //MF_XYZ
        {
            position.X = intersectPos.X; //User is free to move in all 3 axes
            position.Z = intersectPos.Z;
            position.Y = intersectPos.Y;
        }
    }

    /// <summary>
    /// The getter returns the field object itself, while the setter copies components, so assigning
    /// never makes the field refer to the caller's vector.
    /// </summary>
    protected Vector3 Position
    {
        get
        {
            return position;
        }
        set
        {
            position.X = value.X;
            position.Y = value.Y;
            position.Z = value.Z;
        }
    }
    protected Vector3 LastPosition
    {
        get
        {
            return lastposition;
        }
        set
        {
            lastposition.X = value.X;
            lastposition.Y = value.Y;
            lastposition.Z = value.Z;
        }
    }
    protected Vector3 PlanePosition
    {
        set
        {//using Properties
            plane.Position.X = value.X;
            plane.Position.Y = value.Y;
            plane.Position.Z = value.Z;
        }
    }
    protected uint TranslationConstraint
    {
        get
        {
            return translationConstraint;
        }
        set
        {
            translationConstraint = value;
        }
    }

    /// <summary>
    /// The ray is generated first, so it holds this click's points before InitializePlane runs.
    /// Because the plane, the point and the last point all start at planePos, the first Update
    /// measures from there.
    /// </summary>
    public void Initialize(int x2D, int y2D, uint theTranslationConstraint, 
        Vector3 planePos)
    {  
        ray.Generate3DRay(x2D, y2D);
        PlanePosition = planePos; //use PlanePosition Property to set plane.Position
        Position = planePos;
        LastPosition = Position; //using LastPosition Property
        Displacement = Vector3.Zero(); //using Displacement Property
        InitializePlane(theTranslationConstraint);
    }
    public void Update(int x2D, int y2D)
    {
        Vector3 intersectPos = null;
        intersectPos = Vector3.Zero();
        //Generate the 3D ray from 2D mouse screen coordinates
        ray.Generate3DRay(x2D, y2D);
        // Any result other than 1, either a miss or a ray lying in the plane, makes intersectPos
        // refer to the position field itself. The copy below then changes nothing and Displacement
        // becomes zero.
        if (ray.Intersects(plane, intersectPos) != 1)
            intersectPos = Position;    // the ray misses the plane: no move
        ApplyTranslationConstraint(intersectPos);
        PlanePosition = Position;
        // Displacement is taken before LastPosition is updated. For example, last (1, 0, 0) and
        // new (3, 0, 0) give (2, 0, 0), and the next call measures from (3, 0, 0).
        Displacement = Position - LastPosition;
        LastPosition = Position;
    }
   
    public void DrawPlane()
    {
        if(( TranslationConstraint == MF_XYZ) ||
           (TranslationConstraint == MF_XZ ) ||
           ( TranslationConstraint  == MF_YZ))
        {
            //Only the plane constraints get a visible plane
            plane.DrawNormal();
            plane.Draw();
        }
    }
    public Vector3 Displacement
    {
        get
        {
            return displacement;
        }
        set
        {
            displacement.X = value.X;
            displacement.Y = value.Y;
            displacement.Z = value.Z;
        }
    }
}
