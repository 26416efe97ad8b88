/// <summary>
/// Counts extra coins over many runs toward a target and stores the total in DataFile under the
/// type name plus ID. CheckConditions adds the growth of carCtrl's ExtraCoinsCollected since the
/// previous reading. SaveCompletness and Restart zero that reading so the next run is counted from
/// its start. Reset clears the stored and in-memory totals.
/// </summary>
public class CollectExtraCoinInGame : Challenge
{
    private int extraCoinsCount;

    private int currentExtraCoins;

    private int lastExtraCoins;

    public CollectExtraCoinInGame(int award, int coin) : base(award, "Collect " + coin + " extra coins in the game.")
    {
        this.extraCoinsCount = coin;
        this.SpriteName = "icon_coin";
    }

    public override bool CheckConditions()
    {
        // Example: lastExtraCoins 2 and ExtraCoinsCollected 7 add 5; the following line records 7.
        this.currentExtraCoins += SceneController.Instance.carCtrl.ExtraCoinsCollected - this.lastExtraCoins;
        this.lastExtraCoins = SceneController.Instance.carCtrl.ExtraCoinsCollected;
        bool result;
        if (this.currentExtraCoins >= this.extraCoinsCount)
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
        // A target of 15 with 9 counted ends in "(6 to go)."; a total at or past the target drops
        // the remainder.
        if (this.extraCoinsCount - this.currentExtraCoins <= 0)
        {
            result = "Collect " + this.extraCoinsCount + " extra coins in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Collect ",
                this.extraCoinsCount,
                " extra coins in the game (",
                this.extraCoinsCount - this.currentExtraCoins,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentExtraCoins = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentExtraCoins);
        // Zeroing the reading after the save makes the next check add the full current counter
        // instead of its difference from the old value.
        this.lastExtraCoins = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentExtraCoins = 0;
    }

    public override void Restart()
    {
        this.lastExtraCoins = 0;
    }
}
