using UnityEngine;

/// <summary>
/// The town hall. The player's own one is reachable as UIManager.shizhengting; a friend's town
/// hall carries the visit gift box.
/// </summary>
public class Shizhengting : Structure
{
    public build_Friends_giftbag _FriendGiftbag;

    public override void Init(StructureData data)
    {
        base.Init(data);
        if (GameDataManager.friendTownHall != this)
            UIManager.shizhengting = this;
    }

    void OnDestroy()
    {
        if (UIManager.shizhengting == this)
            UIManager.shizhengting = null;
    }
}
