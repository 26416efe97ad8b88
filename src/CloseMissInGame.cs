/// <summary>
/// Counts close misses across many runs toward a fixed target and keeps the running total in
/// DataFile. Each CheckConditions call adds how far carCtrl's CloseMissCount has grown since the
/// previous call. SaveCompletness and Restart set the last-seen value back to 0, so the next run's
/// counter is added from its start. LoadCompletness and Reset read or zero the stored total under a
/// key made of the type name plus ID.
/// </summary>
public class CloseMissInGame : Challenge
{
    private int closeMisses;

    private int currentcloseMisses;

    private int lastcloseMisses;

    public CloseMissInGame(int award, int closeMiss) : base(award, "Close - miss with " + closeMiss + " cars in the game.")
    {
        this.closeMisses = closeMiss;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        // Delta step: if lastcloseMisses is 3 and CloseMissCount is now 5, 2 is added, and the
        // next line records 5 for the following check.
        this.currentcloseMisses += SceneController.Instance.carCtrl.CloseMissCount - this.lastcloseMisses;
        this.lastcloseMisses = SceneController.Instance.carCtrl.CloseMissCount;
        bool result;
        if (this.currentcloseMisses >= this.closeMisses)
        {
            // On each check the shared isCloseMiss flag is set to false once the target is met and
            // to true while it is not.
            SceneController.Instance.isCloseMiss = false;
            base.SetFinished();
            result = true;
        }
        else
        {
            SceneController.Instance.isCloseMiss = true;
            result = false;
        }
        return result;
    }

    public override string GetTaskNote()
    {
        string result;
        // With a target of 10 and 7 counted, the note ends in "(3 to go)."; at zero or below, the
        // remainder is left off.
        if (this.closeMisses - this.currentcloseMisses <= 0)
        {
            result = "Close - miss with " + this.closeMisses + " cars in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Close - miss with ",
                this.closeMisses,
                " cars in the game (",
                this.closeMisses - this.currentcloseMisses,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentcloseMisses = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentcloseMisses);
        this.lastcloseMisses = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentcloseMisses = 0;
    }

    public override void Restart()
    {
        this.lastcloseMisses = 0;
    }
}
