/// <summary>
/// Accumulates bonuses collected over many runs toward a target and stores the total in DataFile
/// under the type name plus ID. CheckConditions adds the growth of carCtrl's BonusesCollected since
/// its last reading. Save and Restart reset that reading to 0, so a new run's counter is counted in
/// full. Reset zeroes both the stored and the in-memory total.
/// </summary>
public class CollectBonusInGame : Challenge
{
    private int bonusCount;

    private int currentBonuses;

    private int lastBonuses;

    public CollectBonusInGame(int award, int bonus) : base(award, "Collect " + bonus + " bonuses in the game.")
    {
        this.bonusCount = bonus;
        this.SpriteName = "icon_bonus";
    }

    public override bool CheckConditions()
    {
        // Example: lastBonuses 4 and BonusesCollected 6 add 2 to the total; the next line then
        // stores 6.
        this.currentBonuses += SceneController.Instance.carCtrl.BonusesCollected - this.lastBonuses;
        this.lastBonuses = SceneController.Instance.carCtrl.BonusesCollected;
        bool result;
        if (this.currentBonuses >= this.bonusCount)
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
        // The remainder is the target minus the total: target 20 with 18 collected shows "(2 to
        // go).", and any total at or above the target shows the plain text.
        if (this.bonusCount - this.currentBonuses <= 0)
        {
            result = "Collect " + this.bonusCount + " bonuses in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Collect ",
                this.bonusCount,
                " bonuses in the game (",
                this.bonusCount - this.currentBonuses,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentBonuses = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentBonuses);
        // After a save the next check adds the whole BonusesCollected value rather than its growth
        // from the old reading.
        this.lastBonuses = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentBonuses = 0;
    }

    public override void Restart()
    {
        this.lastBonuses = 0;
    }
}
