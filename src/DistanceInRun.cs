/// <summary>
/// Completes when SceneController's Distance, cast to int, reaches the target within one run;
/// nothing is stored between runs.
/// </summary>
public class DistanceInRun : Challenge
{
    private int travelDistance;

    public DistanceInRun(int award, int distance) : base(award, "Make " + distance + " meters in a single run.")
    {
        this.travelDistance = distance;
        this.SpriteName = "icon_wheel";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The int cast drops any fraction, so 999.9 does not meet a target of 1000.
        if ((int)SceneController.Instance.Distance >= this.travelDistance)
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
        return "Make " + this.travelDistance + " meters in a single run.";
    }
}
