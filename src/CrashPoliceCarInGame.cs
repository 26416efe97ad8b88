/// <summary>
/// Counts police cars shaken off over many runs toward a target and keeps the total in DataFile
/// under the type name plus ID. Each CheckConditions call adds the growth of policeCtrl's
/// CrashedCount since the previous reading. SaveCompletness and Restart set that reading back to 0
/// so a new run's counter is counted from its start. LoadCompletness restores the total, and Reset
/// clears it.
/// </summary>
public class CrashPoliceCarInGame : Challenge
{
    private int policeCrashCount;

    private int currentPoliceCrash;

    private int lastPoliceCrash;

    public CrashPoliceCarInGame(int award, int crashpolice) : base(award, "Loose police car from your tail " + crashpolice + " times in the game.")
    {
        this.policeCrashCount = crashpolice;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        // Example: lastPoliceCrash 0 and CrashedCount 2 add 2; a later reading of 3 adds 1 more.
        this.currentPoliceCrash += SceneController.Instance.policeCtrl.CrashedCount - this.lastPoliceCrash;
        this.lastPoliceCrash = SceneController.Instance.policeCtrl.CrashedCount;
        bool result;
        if (this.currentPoliceCrash >= this.policeCrashCount)
        {
            base.SetFinished();
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    public override string GetTaskNote()
    {
        string result;
        // The remainder is the target minus the total, e.g. 10 minus 4 shows "(6 to go)."; at or
        // past the target, the plain text is used.
        if (this.policeCrashCount - this.currentPoliceCrash <= 0)
        {
            result = "Loose police car from your tail " + this.policeCrashCount + " times in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Loose police car from your tail ",
                this.policeCrashCount,
                " times in the game (",
                this.policeCrashCount - this.currentPoliceCrash,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentPoliceCrash = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentPoliceCrash);
        // Resetting here means the next check counts the whole CrashedCount rather than its growth
        // from the pre-save value.
        this.lastPoliceCrash = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentPoliceCrash = 0;
    }

    public override void Restart()
    {
        this.lastPoliceCrash = 0;
    }
}
