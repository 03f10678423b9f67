/*
 * Drives the friend gift box used when visiting a building. Each Show method activates the box and
 * enables only the matching child in states. GetReward runs only while friendVisitState is 1: it
 * adds the items of template 1025 to the bag, sets the state to 2, closes the box on the friend
 * town hall and saves player data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 好友 礼包：拜访建筑时用到
/// </summary>
public class build_Friends_giftbag : MonoBehaviour
{
    public GameObject[] states;

    /// <summary>
    /// 拜访好友
    /// 显示：“拜访好友城堡领取礼包” state0
    /// </summary>
    public void ShowVisiteGift()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < states.Length; i++)
        {
            // Enables index 0 and disables every other entry, so only one state is visible.
            states[i].SetActive(i == 0);
        }
    }

    /// <summary>
    ///  每日任务
    ///  显示：“领取礼包” state1
    /// </summary>
    public void ShowDailyQuestHaveFinished()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < states.Length; i++)
        {
            states[i].SetActive(i == 1);
        }
    }

    /// <summary>
    ///  每日任务
    ///  显示：“访问其它玩家城堡” state2
    /// </summary>
    public void ShowDailyQuestHaveUnFinished()
    {
        gameObject.SetActive(true);

        for (int i = 0; i < states.Length; i++)
        {
            states[i].SetActive(i == 2);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void GetReward()
    {
        if (GameMain.player.friendVisitState != 1) return;

        //背包空间不足
        List<OnhookGrid> items = ItemTemplateManager.GetGameItemTemplate(1025).useValueItems;
        // A false result is treated as no room: the method shows a reminder and returns before
        // adding anything.
        if (!GameMain.player.bag.CheckBagIsFull(items))
        {
            UIManager.Instance.ShowRemind(TextConstant.BagIsFull);
            return;
        }

        for (int i = 0; i < items.Count; i++)
        {
            OnhookGrid og = items[i];
            int itemId = og.itemId;

            int num = og.count;
            GameMain.player.AddBag(itemId, num, false, true);
        }

        // Setting state 2 before saving makes the guard at the top reject a second claim.
        GameMain.player.friendVisitState = 2;

        // The state was just set to 2, so this always takes the close branch.
        if (GameMain.player.friendVisitState == 1)
        {
            GameDataManager.friendTownHall._FriendGiftbag.ShowVisiteGift();
        }
        else
        {
            GameDataManager.friendTownHall._FriendGiftbag.Close();
        }

        GameDataManager.SavePlayerData();
    }
}
