/// <summary>
/// Talking with an NPC on a map; nothing inside this slice opens it.
/// </summary>
public class Window_NpcInteract : WindowBase
{
}
