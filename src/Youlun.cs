using UnityEngine;

/// <summary>
/// The cruise ship at the harbour: its mark shows while the main quest waits to be claimed.
/// </summary>
public class Youlun : MonoBehaviour
{
    public GameObject finishMark;

    public void RefreshShipState()
    {
        QuestionInstance main = GameMain.player.mainQuestInstance;
        finishMark.SetActive(main != null && main.isFinish == 2);
    }
}
