/// <summary>
/// A challenge as ChallengesManager, ChallengesPanel and ChallengeCompleted use it; Challenge implements it.
/// </summary>
public interface IChallenge {
	int ID { get; set; }
	bool Status { get; }
	int AwardCoins { get; }
	string SpriteName { get; set; }
	bool CheckConditions();
	bool ShopBuy(string item);
	void LoadCompletness();
	void SaveCompletness();
	void Reset();
	void UpdateData();
	void Restart();
	string GetTaskNote();
}
