/// <summary>
/// Accumulates hearts collected over many runs toward a target and stores the total in DataFile
/// keyed by type name plus ID. Each CheckConditions call adds the growth of carCtrl's
/// HeartsCollected since its last reading. Save and Restart set that reading back to 0 for the next
/// run. Reset clears the stored and in-memory totals.
/// </summary>
public class CollectHeartsInGame : Challenge
{
    private int heartsCount;

    private int currentHearts;

    private int lastHearts;

    public CollectHeartsInGame(int award, int hearts) : base(award, "Collect " + hearts + " hearts in the game.")
    {
        this.heartsCount = hearts;
        this.SpriteName = "icon_bonus";
    }

    public override bool CheckConditions()
    {
        // Example: lastHearts 1 and HeartsCollected 4 add 3; the next line stores 4.
        this.currentHearts += SceneController.Instance.carCtrl.HeartsCollected - this.lastHearts;
        this.lastHearts = SceneController.Instance.carCtrl.HeartsCollected;
        bool result;
        if (this.currentHearts >= this.heartsCount)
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
        // The remainder shown is the target minus the total, e.g. 12 minus 10 gives "(2 to go).";
        // at zero or less, only the plain text is returned.
        if (this.heartsCount - this.currentHearts <= 0)
        {
            result = "Collect " + this.heartsCount + " hearts in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Collect ",
                this.heartsCount,
                " hearts in the game (",
                this.heartsCount - this.currentHearts,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentHearts = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentHearts);
        this.lastHearts = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentHearts = 0;
    }

    public override void Restart()
    {
        // Without this reset, the next run's counter would be measured against the previous run's
        // final value.
        this.lastHearts = 0;
    }
}
