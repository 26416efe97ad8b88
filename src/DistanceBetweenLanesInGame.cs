/// <summary>
/// Accumulates distance driven on the strip between lanes over many runs toward a target, stored in
/// DataFile under the type name plus ID. Each CheckConditions call adds the growth of playerCtrl's
/// BetweenLanesDistance since the previous reading. Save and Restart zero that reading so the next
/// run is counted from its start. LoadCompletness restores the total, and Reset clears it.
/// </summary>
public class DistanceBetweenLanesInGame : Challenge
{
    private int travelDistance;

    private int currentDistance;

    private int lastDistance;

    public DistanceBetweenLanesInGame(int award, int dist) : base(award, "Make " + dist + " meters riding on the white strip between lanes outside the tunnel.")
    {
        this.travelDistance = dist;
        this.SpriteName = "icon_steering_wheel";
    }

    public override bool CheckConditions()
    {
        // Example: lastDistance 120 and BetweenLanesDistance 150 add 30 metres; the next line
        // records 150.
        this.currentDistance += SceneController.Instance.playerCtrl.BetweenLanesDistance - this.lastDistance;
        this.lastDistance = SceneController.Instance.playerCtrl.BetweenLanesDistance;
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
        // A target of 1000 with 850 covered ends in "(150 to go)."; once the total reaches the
        // target, the plain text is returned.
        if (this.travelDistance - this.currentDistance <= 0)
        {
            result = "Make " + this.travelDistance + " meters riding on the white strip between lanes outside the tunnel.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Make ",
                this.travelDistance,
                " meters riding on the white strip between lanes outside the tunnel (",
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
        // After saving, the next check adds the full BetweenLanesDistance instead of measuring
        // from the old reading.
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
