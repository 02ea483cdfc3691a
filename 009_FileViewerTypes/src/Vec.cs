/// <summary>
/// Holds six float vertex components and an int bone field, with no behaviour.
/// </summary>
public class Vec
{
	public float x,y,z,w,u,v;
	public int bone;
}
