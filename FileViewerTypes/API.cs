/// <summary>
/// A class to handle enums of derived project.
/// </summary>
public enum API { OPENGL, DIRECTX, NONE };
