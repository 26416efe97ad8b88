/// <summary>
/// Completes when carCtrl's ScratchCount reaches the target within one run, reading the live
/// counter directly, so no progress is stored.
/// </summary>
public class ScratchInRun : Challenge
{
    private int scratchCount;

    public ScratchInRun(int award, int scratch) : base(award, "Scratch your car " + scratch + " times in a single run.")
    {
        this.scratchCount = scratch;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        bool result;
        // Inclusive: a target of 10 is met when ScratchCount reaches exactly 10.
        if (SceneController.Instance.carCtrl.ScratchCount >= this.scratchCount)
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
        return "Scratch your car " + this.scratchCount + " times in a single run.";
    }
}
