/// <summary>
/// Completes when a run ends with a distance inside an inclusive range; it needs isDead to be true,
/// so progress during a run never counts.
/// </summary>
public class FinishBetweenInRun : Challenge
{
    private int minDist;

    private int maxDist;

    public FinishBetweenInRun(int award, int min, int max) : base(award, "Finish the game between " + min + " and " + max + " meters.")
    {
        this.minDist = min;
        this.maxDist = max;
        this.SpriteName = "icon_meta";
    }

    public override bool CheckConditions()
    {
        bool result;
        // Example with min 500 and max 600: dying at 550 or at exactly 600 completes it, while
        // dying at 650, or reaching 550 while still alive, does not.
        if (SceneController.Instance.isDead && SceneController.Instance.Distance >= this.minDist && SceneController.Instance.Distance <= this.maxDist)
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
        return "Finish the game between " + this.minDist + " and " + this.maxDist + " meters.";
    }
}
