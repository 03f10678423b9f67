// The guide's place: which guide runs and which of its steps is shown.
public class GuideProgress
{
    public int currentGuideId;
    public int currentGuideStepIndex;
}
