/// <summary>
/// Completes when playerCtrl's OnGoingLaneDistance reaches the target within one run, reading the
/// live value each check, so nothing is stored between runs.
/// </summary>
public class DistanceOnGoingInRun : Challenge
{
    private int travelDistance;

    public DistanceOnGoingInRun(int award, int dist) : base(award, "Make " + dist + " meters on the lane opposite to your course in a single run.")
    {
        this.travelDistance = dist;
        this.SpriteName = "icon_steering_wheel";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The comparison is inclusive, so reaching exactly the target distance completes it.
        if (SceneController.Instance.playerCtrl.OnGoingLaneDistance >= this.travelDistance)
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
        return "Make " + this.travelDistance + " meters on the lane opposite to your course in a single run.";
    }
}
