/// <summary>
/// An entry of NPCShipController's obstacle list; it carries no data of its own.
/// </summary>
public class Obstacle
{
}
