using System;

public partial class MouseTranslationController
{
    // The plane for the chosen constraint through the picked point.
    protected void InitializePlane(uint theTranslationConstraint)
    {
        throw new NotImplementedException("issue 8: select and move in the viewport");
    }
}
