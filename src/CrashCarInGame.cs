/// <summary>
/// Counts car crashes over many runs toward a target and saves the total in DataFile keyed by type
/// name plus ID. Instead of a counter delta, it watches SceneController's isDead flag on each check
/// and counts each change from alive to dead once. Restart clears the edge flag, and Reset zeroes
/// the stored and in-memory totals.
/// </summary>
public class CrashCarInGame : Challenge
{
    private int crashCount;

    private int currentCrashes;

    private bool lastCrash;

    public CrashCarInGame(int award, int crashes) : base(award, "Crash your car " + crashes + " times in the game.")
    {
        this.crashCount = crashes;
        this.SpriteName = "icon_accident";
    }

    public override bool CheckConditions()
    {
        // Edge detection: a crash counts once, when isDead becomes true. lastCrash stays set until
        // isDead is false again, so a dead state that lasts over many checks adds only one.
        if (SceneController.Instance.isDead && !this.lastCrash)
        {
            this.currentCrashes++;
            this.lastCrash = true;
        }
        else if (!SceneController.Instance.isDead && this.lastCrash)
        {
            this.lastCrash = false;
        }
        bool result;
        if (this.currentCrashes >= this.crashCount)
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
        // A target of 5 with 2 crashes ends in "(3 to go)."; with the target met, the remainder is
        // left off.
        if (this.crashCount - this.currentCrashes <= 0)
        {
            result = "Crash your car " + this.crashCount + " times in the game.";
        }
        else
        {
            result = string.Concat(new object[]
            {
                "Crash your car ",
                this.crashCount,
                " times in the game (",
                this.crashCount - this.currentCrashes,
                " to go)."
            });
        }
        return result;
    }

    public override void LoadCompletness()
    {
        base.LoadCompletness();
        this.currentCrashes = DataFile.instance.LoadIntValue(base.GetType().ToString() + this.ID);
    }

    public override void SaveCompletness()
    {
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, this.currentCrashes);
    }

    public override void Reset()
    {
        base.Reset();
        DataFile.instance.SaveIntValue(base.GetType().ToString() + this.ID, 0);
        this.currentCrashes = 0;
    }

    public override void Restart()
    {
        // Clearing the flag lets the first death of a new run be counted, even if the previous run
        // ended with lastCrash still set.
        this.lastCrash = false;
    }
}
