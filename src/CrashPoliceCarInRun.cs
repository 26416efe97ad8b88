/// <summary>
/// Completes when policeCtrl's CrashedCount reaches the target within one run, reading the live
/// counter each check, so nothing is stored.
/// </summary>
public class CrashPoliceCarInRun : Challenge
{
    private int policeCrashCount;

    public CrashPoliceCarInRun(int award, int policecrash) : base(award, "Loose police car from your tail " + policecrash + " times in a single run.")
    {
        this.policeCrashCount = policecrash;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        bool result;
        // Inclusive comparison: a target of 3 is met as soon as CrashedCount is 3.
        if (SceneController.Instance.policeCtrl.CrashedCount >= this.policeCrashCount)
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
        return "Loose police car from your tail " + this.policeCrashCount + " times in a single run.";
    }
}
