/// <summary>
/// Completes when carCtrl's CoinsCollected reaches the target within one run, reading the live
/// counter each check, so no progress is stored.
/// </summary>
public class CollectCoinsInRun : Challenge
{
    private int coinsCollect;

    public CollectCoinsInRun(int award, int coinsToCollect) : base(award, "Collect " + coinsToCollect + " coins in a single run.")
    {
        this.coinsCollect = coinsToCollect;
        this.SpriteName = "icon_coins";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The comparison is inclusive: with a target of 500, exactly 500 coins completes it.
        if (SceneController.Instance.carCtrl.CoinsCollected >= this.coinsCollect)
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
        return "Collect " + this.coinsCollect + " coins in a single run.";
    }
}
