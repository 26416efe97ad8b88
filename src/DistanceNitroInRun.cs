/// <summary>
/// Completes when playerCtrl's BoostDistance reaches the target within one run, reading the live
/// value directly, so no progress is stored.
/// </summary>
public class DistanceNitroInRun : Challenge
{
    private int travelDistance;

    public DistanceNitroInRun(int award, int dist) : base(award, "Make " + dist + " meters on nitro in a single run.")
    {
        this.travelDistance = dist;
        this.SpriteName = "icon_steering_wheel";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The comparison is inclusive: a target of 500 is met at exactly 500.
        if (SceneController.Instance.playerCtrl.BoostDistance >= this.travelDistance)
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
        return "Make " + this.travelDistance + " meters on nitro in a single run.";
    }
}
