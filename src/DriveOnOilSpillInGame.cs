/// <summary>
/// Counts passes through oil spills over many runs toward a target and keeps the total in DataFile
/// under the type name plus ID. Each CheckConditions call adds the growth of carCtrl's
/// OilSpillPassed since the previous reading. SaveCompletness and Restart zero that reading so the
/// next run is counted in full. Reset clears the stored and in-memory totals.
/// </summary>
public class DriveOnOilSpillInGame : Challenge
{
    private int oilSpillCount;

    private int currentOilSpill;

    private int lastOilSpill;

    public DriveOnOilSpillInGame(int award, int oilSpill) : base(award, "Go through oil spill " + oilSpill + " times in the game.")
    {
        this.oilSpillCount = oilSpill;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        // Example: lastOilSpill 1 and OilSpillPassed 3 add 2; the following line stores 3.
        this.currentOilSpill += SceneController.Instance.carCtrl.OilSpillPassed - this.lastOilSpill;
        this.lastOilSpill = SceneController.Instance.carCtrl.OilSpillPassed;
        bool result;
        if (this.currentOilSpill >= this.oilSpillCount)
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
        // A target of 8 with 5 passes ends in "(3 to go)."; a met target shows the plain text.
        if (this.oilSpillCount - this.currentOilSpill <= 0)
        {
            result = "Go through oil spill " + this.oilSpillCount + " times in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Go through oil spill ",
                this.oilSpillCount,
                " times in the game (",
                this.oilSpillCount - this.currentOilSpill,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentOilSpill = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentOilSpill);
        this.lastOilSpill = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentOilSpill = 0;
    }

    public override void Restart()
    {
        // Without this, a new run's counter would be compared against the previous run's last
        // value.
        this.lastOilSpill = 0;
    }
}
