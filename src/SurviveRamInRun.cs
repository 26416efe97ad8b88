/// <summary>
/// A challenge that finishes once the police hummer's PlayerPassed count reaches the set number;
/// CheckConditions then calls SetFinished and returns true.
/// </summary>
public class SurviveRamInRun : Challenge
{
    private int ramCount;
    public SurviveRamInRun(int award, int ramnumber) : base(award, "Avoid police hummer " + ramnumber + " times in a single run.")
    {
        ramCount = ramnumber;
		SpriteName = "icon_police";
    }

    public override bool CheckConditions()
    {
		if (SceneController.Instance.hummer.PlayerPassed>=ramCount)
        {
			SetFinished();
            return true;
        }
        return false;
    }

    public override string GetTaskNote()
    {
        return "Avoid police hummer " + ramCount + " times in a single run.";
    }

}
