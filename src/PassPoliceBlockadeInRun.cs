/// <summary>
/// Completes when carCtrl's BlockadesPassed reaches the target within one run, reading the live
/// counter each check, so nothing is stored.
/// </summary>
public class PassPoliceBlockadeInRun : Challenge
{
    private int blockadesCount;

    public PassPoliceBlockadeInRun(int award, int blockades) : base(award, "Break through police barricade " + blockades + " times in a single run.")
    {
        this.blockadesCount = blockades;
        this.SpriteName = "icon_police";
    }

    public override bool CheckConditions()
    {
        bool result;
        // The comparison is inclusive, so exactly the target count of barricades completes it.
        if (SceneController.Instance.carCtrl.BlockadesPassed >= this.blockadesCount)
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
        return "Break through police barricade " + this.blockadesCount + " times in a single run.";
    }
}
