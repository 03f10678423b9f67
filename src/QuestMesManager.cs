/*
 * A singleton relays quest events: Check passes each one to checkEvent's subscribers and does
 * nothing when there are none.
 */
using System;

public class QuestEventArgs : EventArgs
{
    public int id;
    public int amount;
    public int questID;
}

public class QuestMesManager : MonoSingletion<QuestMesManager>
{
    public event EventHandler<QuestEventArgs> checkEvent;

    public void Check(QuestEventArgs e)
    {
        checkEvent?.Invoke(this, e);
    }
}
