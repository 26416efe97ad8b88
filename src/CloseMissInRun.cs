/// <summary>
/// Completes when carCtrl's CloseMissCount reaches the target within one run, reading the live
/// counter directly, so nothing is saved between runs.
/// </summary>
public class CloseMissInRun : Challenge
{
    private int closeMissCount;

    public CloseMissInRun(int award, int closeMiss) : base(award, "Close - miss with " + closeMiss + " cars in a single run.")
    {
        this.closeMissCount = closeMiss;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        bool result;
        if (SceneController.Instance.carCtrl.CloseMissCount >= this.closeMissCount)
        {
            // isCloseMiss is false once the target is reached and true while it is not, on every
            // check.
            SceneController.Instance.isCloseMiss = false;
            base.SetFinished();
            result = true;
        }
        else
        {
            SceneController.Instance.isCloseMiss = true;
            result = false;
        }
        return result;
    }

    public override string GetTaskNote()
    {
        return "Close - miss with " + this.closeMissCount + " cars in a single run.";
    }
}
