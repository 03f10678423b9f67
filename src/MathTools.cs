/// <summary>
/// Packs two ints as high * 100000 + low, so GetInt(3, 42) is 300042.
/// </summary>
public static class MathTools
{
    public static int GetInt(int high, int low)
    {
        return high * 100000 + low;
    }
}
