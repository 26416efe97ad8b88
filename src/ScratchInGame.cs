/// <summary>
/// Counts car scratches over many runs toward a target and stores the total in DataFile under the
/// type name plus ID. Each CheckConditions call adds the growth of carCtrl's ScratchCount since the
/// previous reading. SaveCompletness and Restart zero that reading so a new run is counted from its
/// start. Reset clears the stored and in-memory totals.
/// </summary>
public class ScratchInGame : Challenge
{
    private int scratchesTotal;

    private int currentScratches;

    private int lastScratches;

    public ScratchInGame(int award, int scratch) : base(award, "Scratch your car " + scratch + " times in the game.")
    {
        this.scratchesTotal = scratch;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        // Example: lastScratches 5 and ScratchCount 9 add 4; the next line records 9.
        this.currentScratches += SceneController.Instance.carCtrl.ScratchCount - this.lastScratches;
        this.lastScratches = SceneController.Instance.carCtrl.ScratchCount;
        bool result;
        if (this.currentScratches >= this.scratchesTotal)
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
        // A target of 25 with 20 scratches ends in "(5 to go)."; at or past the target, the
        // remainder is left off.
        if (this.scratchesTotal - this.currentScratches <= 0)
        {
            result = "Scratch your car " + this.scratchesTotal + " time in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Scratch your car ",
                this.scratchesTotal,
                " time in the game (",
                this.scratchesTotal - this.currentScratches,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentScratches = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentScratches);
        // Zeroing the reading after the save means the next check adds the whole ScratchCount of
        // the current run.
        this.lastScratches = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentScratches = 0;
    }

    public override void Restart()
    {
        this.lastScratches = 0;
    }
}
