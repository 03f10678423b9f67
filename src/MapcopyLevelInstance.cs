/// <summary>
/// The player's progress on one map copy level (MapcopyLevelTemplate id).
/// </summary>
public class MapcopyLevelInstance
{
    public int id;
    /// <summary>
    /// 0 locked, 1 open, 2 passed
    /// </summary>
    public int lockState;
}
