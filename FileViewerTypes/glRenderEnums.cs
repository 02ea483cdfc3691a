// Public enums need to be unique over the namespace - Refactored each of them to reduce re-decl of the valid names

public enum SceneRenderMode : int
{
    NoRenderMode		    = 0,
    Points = 1,
    WireMesh = 2,
    Textured = 4,
    Bbox = 8,
    Bones = 16,			// Mixed in texture load here.
    Textureload = 32,
    ShowGrid = 64,
    AtchPoints = 128,				// rendering mode for no 3d model attachment points (viewmodel only)
    ShowViewportLabel = 256,		// rendering mode to display the label for this view
    ShowAxisIcon = 512,   // Display the Axis Icon.
    DoubleSidedWire = 2048,			// flag for double sided wire rendering
    DoubleSidedTexture = 4096,			// flag for double sided texture rendering
    Backboard = 8192,				// Black Backbround - for texture viewer only for now
    PickGLModel = 16384,	// Which model are you going to pick
    PickGLMesh          = 32768,    // Will involve drilling down in the model window through the item selection
    WireModel		    = 65536,	// this flag affects all meshes - wire
    Perspective = 1024  // Renders with perspective projection renders with orthographic if turned off - 
};
public enum ViewportPosition : int
{
    Front = 0,	/* Perspective, front, side, top bitmap mapping and viewpositions */
    Back = 1,
    Left = 2,
    Right = 4,
    Top = 16,
    Bottom = 8,
    Perspective = 32,
    User = 64
};

public enum ViewportProjection : int
{
    Orthographic,
    Perspective
};

public enum glViewportProjection : int	// Viewport ProjectionModes
{
    Orthographic = 0,
    Perspective = 1,
};

public enum CameraState : int
{
    None,
    Zoom,
    Rotate,
    Pan
};
