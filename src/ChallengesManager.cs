using UnityEngine;
using System.Collections.Generic;
using System;

public class ChallengesManager
{
    /// <summary>
    /// List of acrively used challenges.
    /// </summary>
    public List<IChallenge> activeChallanges = new List<IChallenge>();

    List<IChallenge> allChallenges; // complete list of challenges

    public List<int> OldChallenges = new List<int>();
    public List<int> NewChallenges = new List<int>();

    int newChallengesCount;

    private ChallengesManager()
    {
        //Create list of challenges and load them from STRChallenges
        allChallenges = STRChallenges.GetChallanges();

        //Set ID and load completness of each challenge
        for (int i = 0; i < allChallenges.Count; i++)
        {
            allChallenges[i].ID = i + 1;
            allChallenges[i].LoadCompletness();
        }
    }

    // ChallengesManager Singleton
    private static readonly ChallengesManager instance = new ChallengesManager();
    public static ChallengesManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Sets completness of all challenges to false
    /// </summary>
    private void ResetChallangesData()
    {
        for (int i = 0; i < allChallenges.Count; i++)
        {
            allChallenges[i].Reset();
        }

        for (int i = 0; i < 3; i++)
        {
            DataFile.instance.SaveIntValue("Challenge" + (i + 1), 0);
        }

    }

    /// <summary>
    /// Awards challenge completion to user
    /// </summary>
    /// <param name="challenge">Completed Challenge</param>
    private void ShowChallengeWin(IChallenge challenge)
    {
        //Display challenge completion window
        MenuController.Instance.challengeCompleted.ShowChallengeWin(challenge);

        //Award coins
        if (SceneController.Instance.isDead)
        {
            DataFile.instance.TotalCoins += challenge.AwardCoins;
            Debug.Log("Awarded " + challenge.AwardCoins + " coins - dead");
        }
        else
        {
            SceneController.Instance.carCtrl.AddCoinsCr(challenge.AwardCoins);
            Debug.Log("Awarded " + challenge.AwardCoins + " coins - alive");
        }
    }

    private void SaveLongTermChallanges()
    {
        for (int i = 0; i < activeChallanges.Count; i++)
        {
            activeChallanges[i].SaveCompletness();
        }

    }


	private void RefreshChallenges()
	{
		newChallengesCount = 0;
		SaveLongTermChallanges();
		GetRandomChallenges();
	}
	List<IChallenge> GetLevelFreeChallenges(int level)
	{
		List<IChallenge> levelFreeChallenges = new List<IChallenge>();
		for (int i=STRChallenges.challengeLevel[level-1]; i<STRChallenges.challengeLevel[level]; i++)
		{
			allChallenges[i].UpdateData();			
			if (!allChallenges[i].Status && !activeChallanges.Contains(allChallenges[i]))
				levelFreeChallenges.Add(allChallenges[i]);
		}
		return levelFreeChallenges;
	}
    /// <summary>
    /// Adds random challenges until list is complete.
    /// </summary>
    ///
	private void GetRandomChallenges()
	{
		OldChallenges.Clear();
		NewChallenges.Clear();

		int i = 0;

		//Delete finished challenges
		for (int a = 0; a < activeChallanges.Count; a++)
		{
			if (activeChallanges[a].Status)
			{
				OldChallenges.Add(i);
				activeChallanges.RemoveAt(a);
				a--;
			}
			i++;
		}

		//Check list saturation
		int freeSlots = 3 - activeChallanges.Count;
		newChallengesCount = freeSlots;

		int level = 1;

		if (freeSlots > 0)
		{

			List<IChallenge> freeChallenges = GetLevelFreeChallenges(level);
			while (freeChallenges.Count == 0)
			{
				level++;
				if (level >= STRChallenges.challengeLevel.Length)
					break;
				freeChallenges = GetLevelFreeChallenges(level);
			}
			//Get random challenges that are not already active or completed
			while (freeSlots > 0 && level < STRChallenges.challengeLevel.Length)
			{
				if (freeChallenges.Count <= 0)
				{
					break;
				}

				i = UnityEngine.Random.Range(0, freeChallenges.Count);
				activeChallanges.Add(freeChallenges[i]);
				NewChallenges.Add(i);
				freeSlots--;
				freeChallenges.RemoveAt(i);
				//if we run out of random achievements - lets try to take new ones from next level
				if (freeChallenges.Count == 0 && ++level < STRChallenges.challengeLevel.Length)
					freeChallenges = GetLevelFreeChallenges(level);
			}

		}
		SaveChallenges(false);
	}

    /// <summary>
    /// Loads completness of all challanges, resets challanges data, and then refresh challenges (if needed)
    /// </summary>
    public void Initialize()
    {
        if (SceneController.Instance.resetChallengesData)
        {
            ResetChallangesData();
        }

        LoadChallenges();
    }

    /// <summary>
    /// Displays all new challenges.
    /// </summary>
    public void ShowNew()
    {
        MenuController.Instance.challenges.HideAllNew();
        for (int i = 1; i <= newChallengesCount; i++)
            MenuController.Instance.challenges.ShowNew(3 - i);
    }

    /// <summary>
    /// Restarts all achievements in ongoing session
    /// </summary>
    public void RestartChallenges()
    {
        for (int i = 0; i < activeChallanges.Count; i++)
        {
            activeChallanges[i].Restart();
        }

    }

    /// <summary>
    /// Check ongoing challenges
    /// * Adds new challenges if some complete
    /// </summary>
    public void CheckChallengesFinish()
    {
        for (int i = 0; i < activeChallanges.Count; i++)
        {
            if ((!activeChallanges[i].Status) && activeChallanges[i].CheckConditions())
            {
                ShowChallengeWin(activeChallanges[i]);
            }
        }
        RefreshChallenges();
    }

    /// <summary>
    /// Check ongoing challenges, but only those that check items gets bought (upgrades and stuff)
    /// * Adds new challenges if some complete
    /// </summary>
    public void CheckChallengesShop(string item)
    {
        for (int i = 0; i < activeChallanges.Count; i++)
        {
            if ((!activeChallanges[i].Status) && (activeChallanges[i].ShopBuy(item)))
            {
                ShowChallengeWin(activeChallanges[i]);
            }
        }
        if (!SceneController.Instance.isDead)
        {
            RefreshChallenges();
        }
    }

    /// <summary>
    /// Check ongoing challenges during gameplay
    /// Important: Does not add new challenges
    /// </summary>
    public void UpdateChallanges()
    {
        for (int i = 0; i < activeChallanges.Count; i++)
        {
            if ((!activeChallanges[i].Status) && activeChallanges[i].CheckConditions())
            {
                ShowChallengeWin(activeChallanges[i]);
            }
        }
    }

    /// <summary>
    /// Load active challenges from save file.
    /// </summary>
    public void LoadChallenges()
    {
        for (int i = 0; i < 3; i++)
        {
            int id = DataFile.instance.LoadIntValue("Challenge" + (i + 1));
            Debug.Log("Loaded id: " + id);
            if (id == 0)
            {
                GetRandomChallenges();
                MenuController.Instance.challenges.AllNew();
                break;
            }
            else
            {
                if (id != -1) // -1 == there is no challenge in the list
                {
                    activeChallanges.Add(allChallenges[id - 1]);
                    Debug.Log("Status: " + allChallenges[id - 1].Status);
                    if (i == 2)
                    {
                        MenuController.Instance.challenges.DisableNew();
                    }

                }
            }
        }
        SaveChallenges(true);
    }

    /// <summary>
    /// Saves active challenges and optionally refreshes challenges menu display.
    /// </summary>
    /// <param name="refresh"></param>
    public void SaveChallenges(bool refresh)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < activeChallanges.Count)
            {
                DataFile.instance.SaveIntValue("Challenge" + (i + 1), activeChallanges[i].ID);
            }
            else
            {
                DataFile.instance.SaveIntValue("Challenge" + (i + 1), -1);
            }
        }

        if (refresh)
        {
            MenuController.Instance.challenges.SetChallenges(activeChallanges);
        }
    }

}
