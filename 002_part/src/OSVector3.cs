/// <summary>
/// Plain x/y/z container the AI agents convert Unity vectors to and from.
/// </summary>
public class OSVector3
{
	public float x, y, z;
	
	public OSVector3()
	{
	}
	
	public OSVector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}
