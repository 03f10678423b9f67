/// <summary>
/// One stack of items: an item template id and how many.
/// </summary>
public class OnhookGrid
{
    public int itemId;
    public int count;
}
