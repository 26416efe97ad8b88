/// <summary>
/// Completes when the number of owned cars reaches a target, counting ownership by asking DataFile
/// about car slots 0 to 7. The count is taken at construction through UpdateData and again in
/// ShopBuy after a "CarBought" purchase. No progress is saved separately, because the count is
/// rebuilt from the car status each time.
/// </summary>
public class CollectCars : Challenge
{
    private int totalCars;

    private int carsOwned;

    public CollectCars(int award, int cars) : base(award, "Collect " + cars + " cars.")
    {
        this.totalCars = cars;
        this.UpdateData();
        this.SpriteName = "icon_buy";
    }

    public override void UpdateData()
    {
        this.carsOwned = 0;
        // Each of the eight slots whose status is true adds one to carsOwned.
        for (int i = 0; i < 8; i++)
        {
            if (DataFile.instance.GetCarStatus(i))
            {
                this.carsOwned++;
            }
        }
        if (this.carsOwned >= this.totalCars)
        {
            base.SetFinished();
        }
    }

    public override bool ShopBuy(string item)
    {
        // Only a "CarBought" item triggers a recount; any other item returns false with the count
        // unchanged.
        if (item == "CarBought")
        {
            this.carsOwned = 0;
            for (int i = 0; i < 8; i++)
            {
                if (DataFile.instance.GetCarStatus(i))
                {
                    this.carsOwned++;
                }
            }
            if (this.carsOwned >= this.totalCars)
            {
                base.SetFinished();
                return true;
            }
        }
        return false;
    }

    public override string GetTaskNote()
    {
        string result;
        // A target of 8 or more always shows the all-cars text. Below 8, a met target shows the
        // base note, and otherwise the remainder is shown, e.g. target 5 with 3 owned gives "(2 to
        // go)".
        if (this.totalCars < 8 && this.carsOwned >= this.totalCars)
        {
            result = base.GetTaskNote();
        }
        else if (this.totalCars < 8)
        {
            result = string.Concat(new object[]
            {
                "Collect ",
                this.totalCars,
                " cars. (",
                this.totalCars - this.carsOwned,
                " to go)"
            });
        }
        else
        {
            result = "Collect all the cars in the game.";
        }
        return result;
    }
}
