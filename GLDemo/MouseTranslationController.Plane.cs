public partial class MouseTranslationController
{
    // The plane for the chosen constraint through the picked point (Initialize has set its position).
    protected void InitializePlane(uint theTranslationConstraint)
    {
        TranslationConstraint = theTranslationConstraint;
        SetPlaneOrientation(theTranslationConstraint);
    }
}
