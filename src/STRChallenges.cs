using System.Collections.Generic;

public class STRChallenges
{
	public static int[] challengeLevel = new int[5];

	public static List<IChallenge> GetChallanges()
	{
		List<IChallenge> allChallenges = new List<IChallenge>();
		//0 zerowy poziom!!!
		challengeLevel[0] = 0;

		//1 poziom challenge'y
		{
			//Collect 200 coins in single run
			allChallenges.Add(new CollectCoinsInRun(100, 200));
			//Travel 700m in a single run
			allChallenges.Add(new DistanceOnGoingInGame(50, 700));
			//Travel 20km in a lifetime
			allChallenges.Add(new DistanceInGame(100, 20000));
			//Drive 300m without switching lanes in a single run
			allChallenges.Add(new DistanceBetweenLanesInRun(50, 300));
			//Travel 100m in the slowest lane in one run
			allChallenges.Add(new DistanceSlowestLaneInRun(50, 100));
			//Perform 5 close calls in a single run. 
			allChallenges.Add(new CloseMissInRun(50, 5));
			//Drive without crashing in the middle of the road for 100m in a single run
			allChallenges.Add(new DistanceOnGoingInRun(50, 100));
			//Drive 700m in one run without changing lanes
			allChallenges.Add(new DistanceBetweenLanesInGame(50, 700));
			//Cross exactly between two lanes for 500 meters in one run
			allChallenges.Add(new FinishBetweenInRun(50, 500, 600));
			//Crash 5 cars in a single run
			allChallenges.Add(new CrashCarInGame(100, 5));
			//Travel 3000m in a single run
			allChallenges.Add(new DistanceInRun(50, 3000));
			//Buy and use magnet for the first time
			allChallenges.Add(new BuyAndUseMagnet(50));
			//Buy one upgradde
			allChallenges.Add(new BuyAnyUpgrade(150));
			//Drive 700m in one run in the slowest lane
			allChallenges.Add(new DistanceSlowestLaneInGame(50, 700));
			//Collect 4 scratch cards in one run
			allChallenges.Add(new ScratchInRun(100, 4));
			//Collect 5 heart potions in one game
			allChallenges.Add(new CollectHeartsInGame(50, 5));
			//Collect 3 bonuses in one game
			allChallenges.Add(new CollectBonusInGame(100, 3));
			//Collect 2 extra coins in one game
			allChallenges.Add(new CollectExtraCoinInGame(50, 2));
			//Avoid police blockade 10 times in a lifetime
			allChallenges.Add(new PassPoliceBlockadeInGame(50, 10));
			//Avoid police blockade 4 times in a single run
			allChallenges.Add(new PassPoliceBlockadeInRun(100, 4));
			//Avoid police hummer 2 times in a lifetime
			allChallenges.Add(new SurviveRamInGame(50, 2));
			//Crash or destroy 3 police cars in a lifetime
			allChallenges.Add(new CrashPoliceCarInGame(50, 3));
			//Drive over 3 oil spills in a lifetime
			allChallenges.Add(new DriveOnOilSpillInGame(50, 3));
		}

		challengeLevel[1] = allChallenges.Count;
		//2 poziom challenge'y
		{
			//Travel 30km in a lifetime
			allChallenges.Add(new DistanceInGame(100, 30000));
			//Collect 400 coins in single run
			allChallenges.Add(new CollectCoinsInRun(100, 400));
			//Travel 1500m in a single run
			allChallenges.Add(new DistanceOnGoingInGame(100, 1500));
			//Drive 50 metres using nitro in a single run
			allChallenges.Add(new DistanceNitroInRun(200, 50));
			//Perform 8 close calls in a single run
			allChallenges.Add(new CloseMissInRun(100, 8));
			//Travel 5000m in a single run
			allChallenges.Add(new DistanceInRun(100, 5000));
			//Travel 200m in a single run without crashing in the middle of the road 
			allChallenges.Add(new DistanceOnGoingInRun(100, 200));
			//Collect 6 scratch cards in one run
			allChallenges.Add(new ScratchInRun(100, 6));
			//Cross exactly between two lanes for 500 meters in one run
			allChallenges.Add(new FinishBetweenInRun(150, 1200, 1300));
			//Crash 7 cars in a single run
			allChallenges.Add(new CrashCarInGame(200, 7));
			//Drive 1500m in one run in the slowest lane
			allChallenges.Add(new DistanceSlowestLaneInGame(100, 1500));
			//Buy and use second chance upgrade for the first time
			allChallenges.Add(new BuyAndUseSecondChance(150));
			//Collect all the 3 colored keys in a single run 
			allChallenges.Add(new CollectCars(150, 3));
			//Drive total of 500m using nitro in an entire lifetime
			allChallenges.Add(new DistanceNitroInGame(200, 500));
			//Get caught by police at least 1 time in a lifetime
			allChallenges.Add(new CaughtByPolice(200, 1));
			//Drive 1500m in one run without changing lanes
			allChallenges.Add(new DistanceBetweenLanesInGame(100, 1500));
			//Collect 10 heart potions in one game
			allChallenges.Add(new CollectHeartsInGame(100, 10));
			//Collect 5 bonuses in one game
			allChallenges.Add(new CollectBonusInGame(150, 5));
			//Collect 3 extra coins in one game
			allChallenges.Add(new CollectExtraCoinInGame(100, 3));
			//Avoid police blockade 15 times in a lifetime
			allChallenges.Add(new PassPoliceBlockadeInGame(100, 15));
			//Avoid police blockade 6 times in a single run
			allChallenges.Add(new PassPoliceBlockadeInRun(100, 6));
			//Avoid police hummer 5 times in a lifetime
			allChallenges.Add(new SurviveRamInGame(100, 5));
			//Crash or destroy 5 police cars in a lifetime
			allChallenges.Add(new CrashPoliceCarInGame(100, 5));
			//Drive over 5 oil spills in a lifetime
			allChallenges.Add(new DriveOnOilSpillInGame(100, 5));

		}

		challengeLevel[2] = allChallenges.Count;
		//3 poziom challenge'y
		{
			//Collect 700 coins in single run
			allChallenges.Add(new CollectCoinsInRun(200, 700));
			//Travel 7000m in a single run
			allChallenges.Add(new DistanceInRun(200, 7000));
			//Drive 100m using nitro in a single run
			allChallenges.Add(new DistanceNitroInRun(200, 100));
			//Perform 10 close calls in a single run
			allChallenges.Add(new CloseMissInRun(200, 10));
			//Travel 200m in a single run without crashing in the middle of the road 
			allChallenges.Add(new DistanceOnGoingInRun(200, 200));
			//Cross exactly between two lanes for 500 meters in one run
			allChallenges.Add(new FinishBetweenInRun(150, 1500, 1600));
			//Drive 3000m in one run in the slowest lane
			allChallenges.Add(new DistanceSlowestLaneInGame(200, 3000));
			//Crash 10 cars in a single run
			allChallenges.Add(new CrashCarInGame(200, 10));
			//do 3000m bez przelaczania si
			allChallenges.Add(new DistanceBetweenLanesInGame(200, 3000));
			//Collect 10 scratch cards in a single run
			allChallenges.Add(new ScratchInRun(200, 10));
			//Travel 3000m in a single run without crashing in the middle of the road 
			allChallenges.Add(new DistanceOnGoingInGame(200, 3000));
			//Buy and use fast start upgrade for the first time
			allChallenges.Add(new BuyAndUseFastStart(100));
			//Travel 40km in a lifetime
			allChallenges.Add(new DistanceInGame(200, 40000));
			//Buy one upgradde
			allChallenges.Add(new BuyAnyUpgrade(150));
			//Collect any 4 keys in a single run 
			allChallenges.Add(new CollectCars(300, 4));
			//Get caught by police at least 3 time in a lifetime
			allChallenges.Add(new CaughtByPolice(200, 3));
			//Drive total of 200m using nitro in an entire lifetime
			allChallenges.Add(new DistanceNitroInGame(200, 200));
			//Collect 15 heart potions in one game
			allChallenges.Add(new CollectHeartsInGame(200, 15));
			//Collect 8 bonuses in one game
			allChallenges.Add(new CollectBonusInGame(200, 8));
			//Collect 5 extra coins in one game
			allChallenges.Add(new CollectExtraCoinInGame(200, 5));
			//Avoid police blockade 25 times in a lifetime
			allChallenges.Add(new PassPoliceBlockadeInGame(200, 25));
			//Avoid police blockade 8 times in a single run
			allChallenges.Add(new PassPoliceBlockadeInRun(200, 8));
			//Avoid police hummer 8 times in a lifetime
			allChallenges.Add(new SurviveRamInGame(200, 8));
			//Crash or destroy 10 police cars in a lifetime
			allChallenges.Add(new CrashPoliceCarInGame(200, 10));
			//Drive over 8 oil spills in a lifetime
			allChallenges.Add(new DriveOnOilSpillInGame(200, 8));
		}

		challengeLevel[3] = allChallenges.Count;
		//4 poziom challenge'y
		{
			//Collect 1000 coins in single run
			allChallenges.Add(new CollectCoinsInRun(250, 1000));
			//Travel 50km in a lifetime
			allChallenges.Add(new DistanceInGame(300, 50000));
			//Drive 5000m without changing lanes
			allChallenges.Add(new DistanceBetweenLanesInGame(300, 5000));
			//Drive total of 5000m using nitro in an entire lifetime
			allChallenges.Add(new DistanceNitroInGame(300, 5000));
			//Perform 15 close calls in a single run 
			allChallenges.Add(new CloseMissInRun(300, 15));
			//Travel 5000m in a single run without crashing in the middle of the road 
			allChallenges.Add(new DistanceOnGoingInGame(300, 5000));
			//Cross exactly between two lanes for 500 meters in one run
			allChallenges.Add(new FinishBetweenInRun(300, 2500, 2600));
			//Crash 20 cars in a single run
			allChallenges.Add(new CrashCarInGame(500, 20));
			//Collect 15 scratch cards in a single run
			allChallenges.Add(new ScratchInRun(400, 15));
			//Travel 6000m in a single run
			allChallenges.Add(new DistanceInRun(200, 6000));
			//Buy magnet level 3
			allChallenges.Add(new BuyMagnetLevel3(300));
			//Get caught by police at least 4 time in a lifetime
			allChallenges.Add(new CaughtByPolice(500, 4));
			//Drive 5000m in one run in the slowest lane
			allChallenges.Add(new DistanceSlowestLaneInGame(300, 5000));
			//Buy the best car
			allChallenges.Add(new BuyBestCar(3000));
			//Drive total of 300m using nitro in single run
			allChallenges.Add(new DistanceNitroInRun(300, 300));
			//Collect 8 keys in a single run 
			allChallenges.Add(new CollectCars(5000, 8));
			//Collect 20 heart potions in one game
			allChallenges.Add(new CollectHeartsInGame(300, 20));
			//Collect 10 bonuses in one game
			allChallenges.Add(new CollectBonusInGame(250, 10));
			//Collect 7 extra coins in one game
			allChallenges.Add(new CollectExtraCoinInGame(300, 7));
			//Avoid police blockade 35 times in a lifetime
			allChallenges.Add(new PassPoliceBlockadeInGame(300, 35));
			//Avoid police blockade 10 times in a single run
			allChallenges.Add(new PassPoliceBlockadeInRun(300, 10));
			//Avoid police hummer 10 times in a lifetime
			allChallenges.Add(new SurviveRamInGame(250, 10));
			//Crash or destroy 15 police cars in a lifetime
			allChallenges.Add(new CrashPoliceCarInGame(250, 15));
			//Drive over 10 oil spills in a lifetime
			allChallenges.Add(new DriveOnOilSpillInGame(300, 10));
		}
		//ostatnia tablica
		challengeLevel[4] = allChallenges.Count;

		return allChallenges;
	}
}
