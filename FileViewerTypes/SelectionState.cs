/// <summary>
/// Hit results used when picking parts of the tripod: an axis, a plane, selected or unselected, or
/// none.
/// </summary>
internal enum SelectionState
{
    GL_HITTYPE_YZPLANE   =    7,
    GL_HITTYPE_XYPLANE   =    6,
    GL_HITTYPE_XZPLANE   =    5,
    GL_HITTYPE_ZAXIS     =    4,
    GL_HITTYPE_YAXIS     =    3,
    GL_HITTYPE_XAXIS     =    2,
    GL_HITTYPE_SELECTED  =    1,
    GL_HITTYPE_UNSELECTED =   0,
    GL_HITTYPE_NONE      =   -1
}
