/*
 * Keeps a shared list of int ids, which UpdatePiaoFuBoxList empties.
 */
using System.Collections.Generic;

public static class PiaoFuXiangZiManager
{
    public static List<int> piaoFuBoxList = new List<int>();

    public static void UpdatePiaoFuBoxList()
    {
        piaoFuBoxList.Clear();
    }
}
