/// <summary>
/// One hero the player owns. insId identifies it in the player's list and in a hero house's
/// EnterHeroInsId.
/// </summary>
public class HeroData
{
    const int STATE_REST = 0;
    const int STATE_WORK = 1;
    const int STATE_FIGHT = 2;

    public int insId;
    public string name;
    public string roleModelId;
    public int quality;
    public int star;
    public int clazz;
    public int personType;
    public int level = 1;
    public int exp;
    public int expMax = 100;
    public int power;
    public int strength = 100;
    public int strengthMax = 100;
    /// <summary>
    /// Every recoverStrengthTime seconds of rest gives back recoverStrengthValue strength;
    /// restTimer counts the seconds of the running period.
    /// </summary>
    public int recoverStrengthValue = 10;
    public int recoverStrengthTime = 60;
    public int restTimer;
    /// <summary>
    /// Index into TextConstant.HeroWorkStateDesc: 0 rest, 1 work, 2 fight.
    /// </summary>
    public int state;

    public int GetState()
    {
        return state;
    }

    public bool IsRestState()
    {
        return state == STATE_REST;
    }

    public string[] animationsName()
    {
        return new string[] { "idle", "walk", "attack" };
    }

    /// <summary>
    /// Advances rest recovery by whole seconds.
    /// </summary>
    public void Rest(int seconds)
    {
        if (!IsRestState() || strength >= strengthMax)
        {
            restTimer = 0;
            return;
        }
        restTimer += seconds;
        while (restTimer >= recoverStrengthTime && strength < strengthMax)
        {
            restTimer -= recoverStrengthTime;
            strength = System.Math.Min(strengthMax, strength + recoverStrengthValue);
        }
    }
}
