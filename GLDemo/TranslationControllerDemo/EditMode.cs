/*
 * Names five edit modes, each pinned to an explicit integer value.
 */
namespace TranslationControllerDemo
{
	public enum EditMode 
	{
        /// <summary>
        /// Being zero, Off is the default of an unassigned EditMode.
        /// </summary>
        Off				= 0,
		Select			= 1,
		Rotate			= 2,
		SelectAndMove	= 3,
        SelectFromList  = 4
    }
}
