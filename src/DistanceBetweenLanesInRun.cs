/// <summary>
/// Completes when playerCtrl's BetweenLanesDistance reaches the target within one run, reading the
/// live value each check, so no progress is saved.
/// </summary>
public class DistanceBetweenLanesInRun : Challenge
{
    private int travelDistance;

    public DistanceBetweenLanesInRun(int award, int dist) : base(award, "Make " + dist + " meters riding on the white strip between lanes outside the tunnel in a single run.")
    {
        this.travelDistance = dist;
        this.SpriteName = "icon_steering_wheel";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The comparison is inclusive, so covering exactly the target distance completes it.
        if (SceneController.Instance.playerCtrl.BetweenLanesDistance >= this.travelDistance)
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
        return "Make " + this.travelDistance + " meters riding on the white strip between lanes outside the tunnel in a single run.";
    }
}
