/// <summary>
/// Counts police barricades broken through over many runs toward a target and stores the total in
/// DataFile keyed by type name plus ID. Each CheckConditions call adds the growth of carCtrl's
/// BlockadesPassed since its previous reading. Save and Restart set that reading back to 0 so a new
/// run's counter is added from its start. LoadCompletness restores the total, and Reset zeroes it.
/// </summary>
public class PassPoliceBlockadeInGame : Challenge
{
    private int blockadesCount;

    private int currentBlockades;

    private int lastBlockades;

    public PassPoliceBlockadeInGame(int award, int blockades) : base(award, "Break through police barricade " + blockades + " times in the game.")
    {
        this.blockadesCount = blockades;
        this.SpriteName = "icon_police";
    }

    public override bool CheckConditions()
    {
        // Example: lastBlockades 2 and BlockadesPassed 4 add 2; the next line records 4.
        this.currentBlockades += SceneController.Instance.carCtrl.BlockadesPassed - this.lastBlockades;
        this.lastBlockades = SceneController.Instance.carCtrl.BlockadesPassed;
        bool result;
        if (this.currentBlockades >= this.blockadesCount)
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
        // The remainder is the target minus the total, e.g. 6 minus 1 shows "(5 to go)."; at zero
        // or below, only the plain text appears.
        if (this.blockadesCount - this.currentBlockades <= 0)
        {
            result = "Break through police barricade " + this.blockadesCount + " times in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Break through police barricade ",
                this.blockadesCount,
                " times in the game (",
                this.blockadesCount - this.currentBlockades,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentBlockades = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentBlockades);
        // After saving, the next check adds the whole BlockadesPassed value instead of its growth
        // from the earlier reading.
        this.lastBlockades = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentBlockades = 0;
    }

    public override void Restart()
    {
        this.lastBlockades = 0;
    }
}
