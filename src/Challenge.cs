/*
 * Base for every challenge. It holds the coin award, description, sprite name and finished flag,
 * and gives subclasses empty hooks for condition checks, purchases, data updates and saving.
 * Finished status is stored in DataFile under "Status" + type name + ID, so ID must be set before
 * loading or resetting.
 */
using UnityEngine;

public abstract class Challenge : IChallenge {
	
	//  unique ID for loading
	private int id;

	//  is challenge completed?
	private bool status;

	//  price in coins which award user
	private int awardCoins;

	//  task description
	private string description;
	
	private string icon;

	public Challenge(int coins, string desc)
	{
		awardCoins = coins;
		description = desc;
		icon = "icon_coins";
	}
	
	protected void SetFinished()
	{
		status = true;
		// A subclass that calls this from its constructor writes under the ID then current, which
		// is 0 unless already assigned.
		DataFile.instance.SaveIntValue("Status" + this.GetType().ToString() + id, 1);
	}

	public int ID{
		get{
			return id;
		}
		set{
			id = value;
		}
	}

	public bool Status{
		get{
			return status;
		}
	}

	public virtual bool CheckConditions(){
		return false;
	}
	
	public virtual bool ShopBuy(string item){
		return false;
	}

	public virtual void LoadCompletness()
	{
		// Any stored value above 0 counts as finished, and a missing entry as not.
		status = DataFile.instance.LoadIntValue("Status" + this.GetType().ToString() + id) > 0;		
	}

	public virtual void SaveCompletness(){ }
	
	public virtual void Reset(){
		DataFile.instance.SaveIntValue("Status" + this.GetType().ToString() + id, 0);
		status = false;
	}
	
	public virtual void UpdateData(){ }

	public virtual void Restart(){ }

	public int AwardCoins{
		get {
			return awardCoins;
		}
	}

	public virtual string GetTaskNote()
	{
		return description;
	}

	public string SpriteName
	{
		get
		{
			return icon;
		}
		set
		{
			icon = value;
		}
	}
}
