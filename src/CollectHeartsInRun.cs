/// <summary>
/// Completes when carCtrl's HeartsCollected reaches the target within one run, reading the live
/// counter directly, so nothing is stored between runs.
/// </summary>
public class CollectHeartsInRun : Challenge
{
    private int heartsCollect;

    public CollectHeartsInRun(int award, int heartsToCollect) : base(award, "Collect " + heartsToCollect + " hearts in a single run.")
    {
        this.heartsCollect = heartsToCollect;
        this.SpriteName = "icon_bonus";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The check is inclusive, so reaching exactly the target completes it.
        if (SceneController.Instance.carCtrl.HeartsCollected >= this.heartsCollect)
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
        return "Collect " + this.heartsCollect + " hearts in a single run.";
    }
}
