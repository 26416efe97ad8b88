/// <summary>
/// Accumulates total distance over many runs toward a target and saves it in DataFile keyed by type
/// name plus ID. Each CheckConditions call adds the growth of SceneController's Distance since its
/// last reading. SaveCompletness and Restart zero that reading for the next run. Reset clears the
/// stored and in-memory totals.
/// </summary>
public class DistanceInGame : Challenge
{
    private int travelDistance;

    private int currentDistance;

    private int lastDistance;

    public DistanceInGame(int award, int distance) : base(award, "Make " + distance + " meters in the game.")
    {
        this.travelDistance = distance;
        this.SpriteName = "icon_wheel";
    }

    public override bool CheckConditions()
    {
        // Distance is cast to int, which drops any fraction. Example: last 200 and Distance 257.9
        // add 57, and 257 is recorded as the new reading.
        this.currentDistance += (int)SceneController.Instance.Distance - this.lastDistance;
        this.lastDistance = (int)SceneController.Instance.Distance;
        bool result;
        if (this.currentDistance >= this.travelDistance)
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
        string result;
        // A target of 5000 with 4200 covered shows "(800 to go)."; at or past the target, only the
        // plain text is shown.
        if (this.travelDistance - this.currentDistance <= 0)
        {
            result = "Make " + this.travelDistance + " meters in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Make ",
                this.travelDistance,
                " meters in the game (",
                this.travelDistance - this.currentDistance,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentDistance = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentDistance);
        this.lastDistance = 0;
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentDistance = 0;
    }

    public override void Restart()
    {
        // Zeroing the reading means the first check of a new run counts that run's whole Distance.
        this.lastDistance = 0;
    }
}
