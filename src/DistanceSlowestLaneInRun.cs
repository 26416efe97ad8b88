/// <summary>
/// Completes when playerCtrl's SlowestLaneDistance reaches the target within one run, reading the
/// live value directly, so no progress is saved.
/// </summary>
public class DistanceSlowestLaneInRun : Challenge
{
    private int travelDistance;

    public DistanceSlowestLaneInRun(int award, int dist) : base(award, "Make " + dist + " meters on the right lane outside the tunel in a single run.")
    {
        this.travelDistance = dist;
        this.SpriteName = "icon_steering_wheel";
    }

    public override bool CheckConditions()
    {
        bool result;
        // Inclusive comparison: a target of 400 is met once the distance is 400 or more.
        if (SceneController.Instance.playerCtrl.SlowestLaneDistance >= this.travelDistance)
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
        return "Make " + this.travelDistance + " meters on the right lane outside the tunel in a single run.";
    }
}
