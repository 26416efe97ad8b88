/// <summary>
/// Accumulates distance driven on nitro over many runs toward a target, kept in DataFile under the
/// type name plus ID. Each CheckConditions call adds the growth of playerCtrl's BoostDistance since
/// the previous reading. Save and Restart zero that reading so a new run's value is counted in
/// full. LoadCompletness restores the total, and Reset clears it.
/// </summary>
public class DistanceNitroInGame : Challenge
{
    private int travelDistance;

    private int currentDistance;

    private int lastDistance;

    public DistanceNitroInGame(int award, int dist) : base(award, "Make " + dist + " meters on nitro in the game.")
    {
        this.travelDistance = dist;
        this.SpriteName = "icon_steering_wheel";
    }

    public override bool CheckConditions()
    {
        // Example: lastDistance 40 and BoostDistance 100 add 60; the next line records 100.
        this.currentDistance += SceneController.Instance.playerCtrl.BoostDistance - this.lastDistance;
        this.lastDistance = SceneController.Instance.playerCtrl.BoostDistance;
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
        // The remainder is the target minus the total, e.g. 2000 minus 1700 gives "(300 to go).";
        // a met target shows the plain text.
        if (this.travelDistance - this.currentDistance <= 0)
        {
            result = "Make " + this.travelDistance + " meters on nitro in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Make ",
                this.travelDistance,
                " meters on nitro in the game (",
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
        // Resetting after the save keeps the next check from measuring against a reading taken
        // before the save.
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
        this.lastDistance = 0;
    }
}
