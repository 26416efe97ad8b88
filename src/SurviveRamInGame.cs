/// <summary>
/// Counts police hummer encounters passed over many runs toward a target and keeps the total in
/// DataFile keyed by type name plus ID. Each CheckConditions call adds the growth of hummer's
/// PlayerPassed since its last reading. Save and Restart set that reading to 0 for the next run.
/// Reset clears the stored and in-memory totals.
/// </summary>
public class SurviveRamInGame : Challenge
{
    private int ramCount;

    private int currentRam;

    private int lastRam;

    public SurviveRamInGame(int award, int ramnumber) : base(award, "Avoid police hummer " + ramnumber + " times in the game.")
    {
        this.ramCount = ramnumber;
        this.SpriteName = "icon_police";
    }

    public override bool CheckConditions()
    {
        // Example: lastRam 0 and PlayerPassed 1 add 1; a later reading of 3 adds 2 more.
        this.currentRam += SceneController.Instance.hummer.PlayerPassed - this.lastRam;
        this.lastRam = SceneController.Instance.hummer.PlayerPassed;
        bool result;
        if (this.currentRam >= this.ramCount)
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
        // A target of 4 with 1 counted shows "(3 to go)."; once the total reaches the target, the
        // plain text is returned.
        if (this.ramCount - this.currentRam <= 0)
        {
            result = "Avoid police hummer " + this.ramCount + " times in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Avoid police hummer ",
                this.ramCount,
                " times in the game (",
                this.ramCount - this.currentRam,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentRam = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentRam);
        this.lastRam = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentRam = 0;
    }

    public override void Restart()
    {
        // Zeroing the reading lets the first check of a new run count that run's whole
        // PlayerPassed value.
        this.lastRam = 0;
    }
}
