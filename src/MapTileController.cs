/*
 * Streams road tiles from a pool of preloaded level pieces and drives the game events tied to each
 * tile. Preload creates three outdoor pieces for each of levels 1, 3, 4 and 5 and one tunnel piece
 * for level 2. Initialize parks them all, places the first piece of the current level at
 * mapOffset, then streams two more. Update checks one active tile per frame; once the player is a
 * tile length past it, the tile is parked and StreamNext places another piece one tileSize further
 * along x. After GoStart, StreamNext counts outdoor tiles up to outdoorParts, firing police,
 * hummer, heart, bonus and coin events at set positions, then lays tunnel tiles before switching
 * to a different random level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MapTileController : MonoBehaviour
{
	public List<GameObject> mapTiles;
	private List<GameObject> maps = new List<GameObject>();

	public static float tileSize = 108.443f;
	public static Vector3 mapOffset = new Vector3(88.1f, -15.44f, 28.11f);

	private int currentOutdoor;
	private int currentTunnel;

	// Level structure
	public int maxLevels = 5;
	public int outdoorTilesMax = 3;
	private int outdoorTile = 1;

	public int outdoorParts = 9;
	public int tunnelParts = 2;
	public int carStructureSwapTiles = 3;

	private int lastStreamed = 1;
	private bool preStart = true;

	private bool firstSpawn = true;

	public int LevelType
	{
		get { return lastStreamed; }
	}
	
	// Roulette
	private bool stopSpawn = false;
	private int distSpawn;
	private int trackNo;

	// Bonuses
	private GameObject roulette;
	private Coins50 bonusCoins;
	private OilSpill oilSpill;

	void Awake ()
	{
		roulette = GameObject.Find("Bonus"); // Addressing every frame will be too process consuming
		bestSound = roulette.GetComponent<Roulette>().bonusStart;

		bonusCoins = GameObject.Find("50_coins").GetComponent<Coins50>();
		
		personalBest = GameObject.Find("PersonalBest");

		oilSpill = GameObject.Find("OilSpill").GetComponent<OilSpill>();
	}
	
	void Start ()
	{
		// Preload
		mapTiles = new List<GameObject>();

		Preload();
		Initialize();
	}
	
	public void Restart()
	{
		currentOutdoor = 0;
		currentTunnel = 0;

		outdoorTile = 1;

		// Level 2 holds only the tunnel piece, so a roll of 2 becomes 3.
		lastStreamed = UnityEngine.Random.Range(1, maxLevels+1);
		if (lastStreamed == 2)
			lastStreamed ++;

		trackNo = 0;

		preStart = true;

		firstSpawn = true;

		// init probability system
		probabilityLevel = 0;

		// Put roulette off maps
		roulette.transform.position = Vector3.zero;

		oilSpill.ResetOil();

		mapTiles.Clear();
		Initialize();

		// Bonus coins
		bonusCoins.Reset();
	}

	private void Preload()
	{
		// Level 2 gets a single piece named "2_1"; each other level gets three pieces named "i_1"
		// to "i_3", which GetMap later looks up by name.
		for(int i = 1; i <= 5; i ++)
		{
			if (i == 2)
			{
				maps.Add((GameObject)Instantiate(Resources.Load("Levels/!ART_LEVEL_02")));
				maps[maps.Count - 1].name = i.ToString() + "_1";
			}
			else
			{
				for(int j = 1; j <= 3; j ++)
				{
					maps.Add((GameObject)Instantiate(Resources.Load("Levels/!ART_LEVEL_0" + i.ToString() + "_0" + j.ToString())));
					maps[maps.Count-1].name = i.ToString() + "_" + j.ToString();
				}
			}

		}
	}

	private void Initialize()
	{
		foreach(GameObject map in maps)
		{
			// Every pooled piece is moved far off-map with its collider off, so only the pieces
			// added to mapTiles are in play.
			map.transform.position = Vector3.one * -100000;
			map.collider.enabled = false;
		}

		GameObject firstMap = GetMap(lastStreamed + "_1");
		firstMap.transform.position = mapOffset;
		firstMap.name = lastStreamed + "_1";
		firstMap.collider.enabled = true;
		mapTiles.Add(firstMap);

		// Stopping this component's coroutines first cancels any pending streaming from before a
		// restart.
		StopAllCoroutines();
		StartCoroutine(SpawnInitialRoad());
	}

	private GameObject GetMap(string name)
	{
		foreach(GameObject map in maps)
		{
			if (map.name == name)
				return map;
		}
		return null;
	}

	private IEnumerator SpawnInitialRoad()
	{
		yield return null;

		// Two tiles are streamed three seconds apart, which together with the first piece gives
		// three active tiles.
		StartCoroutine(StreamNext());
		yield return new WaitForSeconds(3.0f);
		StartCoroutine(StreamNext());
	}

	public void GoStart()
	{
		preStart = false;
		firstSpawn = true;

		SceneController.Instance.carsCtrl.StartSpawn();

		SetPersonalBest();

		// Police events are enabled only for cars with SelectedCar below 7.
		if (DataFile.Instance.SelectedCar < 7)
			spawnPolice = true;
		else
			spawnPolice = false;
	}
	
	// Personal Best
	private GameObject personalBest;
	private AudioClip bestSound;
	private int bestDist;
	private bool soundPlayed = true;

	private void SetPersonalBest()
	{
		if (personalBest == null || DataFile.instance.MaxDistance == 0)
			return;

		soundPlayed = false;


		bestDist = DataFile.Instance.MaxDistance;

		// The marker sits at the start position plus the stored best distance on x, and Update
		// plays bestSound once, when Distance passes it.
		personalBest.transform.position = 
			new Vector3(SceneController.Instance.StartPosition + DataFile.Instance.MaxDistance, personalBest.transform.position.y, personalBest.transform.position.z);
	}

	private int iterator = 0;
	private bool spawnPolice = false;

	void Update()
	{
		if (mapTiles.Count == 0)
			return;
		
		// Only one tile is checked per frame, cycling by index, so with three tiles each one is
		// checked every third frame.
		iterator = (iterator + 1) % mapTiles.Count;

		// A tile is retired once the player is a full tileSize past it. Removal shifts the later
		// tiles down, and the modulo on the next frame brings the index back into range.
		if (SceneController.Instance.playerCtrl.transform.position.x > tileSize + mapTiles[iterator].transform.position.x)
		{
			mapTiles[iterator].collider.enabled = false;
			mapTiles[iterator].transform.position = Vector3.one * -100000;
			mapTiles.RemoveAt(iterator);

			StartCoroutine(StreamNext());
		}
		
		// Roulette
		if (stopSpawn && SceneController.Instance.Distance > distSpawn)
		{
			distSpawn = 0;
			stopSpawn = false;
			StartCoroutine(SceneController.Instance.carsCtrl.StopSpawn());
		}
		
		if (!soundPlayed && SceneController.Instance.Distance > bestDist)
		{
			soundPlayed = true;

			if (bestSound != null)
				SoundsManager.Instance.PlaySound(bestSound);
		}
	}

	private int probabilityLevel;

	private void GetProbabilityLevel()
	{
		// Every five speed levels move one row down levelProbabilities, clamped to the last row.
		// For example, SpeedLevel 12 with three rows gives row 2.
		probabilityLevel = (SceneController.Instance.SpeedLevel / 5) >= levelProbabilities.Count ? levelProbabilities.Count - 1 : SceneController.Instance.SpeedLevel / 5;
		Debug.Log("Probability used [" + probabilityLevel + "]");
	}

	private bool CheckProbability(int probability)
	{
		// A value n gives a 1-in-n chance because the integer Random.Range(0, n) returns 0 to n-1.
		// So n = 5 passes 20% of the time, and 0 never passes.
		if (probability == 0 || UnityEngine.Random.Range(0, probability) != 0)
			return false;
		else
			return true;
	}

	[SerializeField]
	public List<ProbabilitySetup> levelProbabilities = new List<ProbabilitySetup>();

	[System.Serializable]
	public class ProbabilitySetup
	{
		public int policeFront = 5;
		public int policeBack = 5;
		public int oilSpill = 2;
		public int hummerRam = 1;
	}

	private GameObject map;

	private bool tunnel = false;
	private int nextTile;

	private IEnumerator StreamNext()
	{
		yield return null;

		map = null;

		tunnel = false;

		nextTile = lastStreamed;

		// Before GoStart only the outdoor piece number cycles from 1 to outdoorTilesMax, with no
		// events or tunnels.
		if (preStart)
		{
			outdoorTile ++;
			if (outdoorTile > this.outdoorTilesMax)
				outdoorTile = 1;
		}
		else
		{

			// currentOutdoor counts tiles in the current stretch, and the events below key on its
			// value.
			currentOutdoor ++;
			
			// Level structure, first row
			// Random event attempt
			if (currentOutdoor == 1 && CheckProbability(levelProbabilities[probabilityLevel].oilSpill))
			{
				oilSpill.SpawnOil();
			}

			if (currentOutdoor == 3 && spawnPolice && SceneController.Instance.playerCtrl.QuickStart == false && !SceneController.Instance.isDead)
			{
				if (CheckProbability(levelProbabilities[probabilityLevel].policeFront))
				{
					SceneController.Instance.carsCtrl.SpawnPolice();
					yield return null;
				}
			}

			// firstSpawn skips the position-based events for the first stretch after a start; it
			// is cleared when a tunnel ends.
			if (!firstSpawn)
			{
				if (currentOutdoor == 1)
				{
					SceneController.Instance.IncreaseSpeed();
					
					GetProbabilityLevel();

					if (spawnPolice)
					{
						StartCoroutine(DeathMessage());

						// With the hummerRam chance the hummer is parked off-map here; the fifth
						// tile may spawn it again.
						if (CheckProbability(levelProbabilities[probabilityLevel].hummerRam))
							StartCoroutine(SceneController.Instance.hummer.ResetHummer());

						if (!SceneController.Instance.playerCtrl.QuickStart && !SceneController.Instance.isDead)
						{
							StartCoroutine(BlockadeMessage());
							StartCoroutine(SceneController.Instance.blockade.SpawnBlockade(trackNo));
						}
					}
					else
						SceneController.Instance.carsCtrl.StartSpawn();

					yield return null;

					if (!SceneController.Instance.isDead)
					{
						// Bonus roulette
						if (UnityEngine.Random.Range(0, 2) == 0)
							StartCoroutine(SpawnRoulette());
						else
						if (UnityEngine.Random.Range(0, 2) == 0)
							StartCoroutine(Spawn50Coins());

						yield return null;
					}
				}
				else
				if (currentOutdoor == 2)
				{
					if (!SceneController.Instance.isDead && spawnPolice)
					{
						SceneController.Instance.carsCtrl.StartSpawn();
						yield return null;
						
						if (CheckProbability(levelProbabilities[probabilityLevel].policeBack))
							StartCoroutine(SceneController.Instance.policeCtrl.SpawnBehind());
						
						yield return null;
					}
				}
				else
				if (currentOutdoor == 3)
				{
					if (spawnPolice)
					{
						StartCoroutine(SceneController.Instance.blockade.ResetPoliceCars());
						yield return null;
					}
				}
				else
				if (currentOutdoor == 5)
				{
					if (spawnPolice)
					{
						if (SceneController.Instance.playerCtrl.QuickStart == false && !SceneController.Instance.isDead)
							if (CheckProbability(levelProbabilities[probabilityLevel].hummerRam))
								StartCoroutine(SceneController.Instance.hummer.SpawnHummer());
					}
					
					yield return null;
				}
				else
				if (currentOutdoor == 4)
				{
					// Hearts
					if (!SceneController.Instance.isDead)
						StartCoroutine(SceneController.Instance.hpCtrl.SpawnHearts(trackNo));
					
					yield return null;
				}
			}
			
			if (currentOutdoor == outdoorParts)
			{
				// Coins
				StartCoroutine(SceneController.Instance.coinsCtrl.SpawnCoins(trackNo));
				yield return null;
			}
			
			if (currentOutdoor < outdoorParts)
			{
				outdoorTile ++;
				if (outdoorTile > this.outdoorTilesMax)
					outdoorTile = 1;
			}
			else // Tunnel start
			{
				// From the outdoorParts-th tile onward every call lays the tunnel piece. After
				// currentTunnel passes tunnelParts, the stretch restarts on a new level with
				// outdoor piece 1.
				tunnel = true;
				nextTile = 2;
				
				// Roulette goes here
				if (currentTunnel == 0)
				{
					distSpawn = (int)SceneController.Instance.Distance + 70;
					stopSpawn = true;
				}
				
				currentTunnel ++;
				
				if (currentTunnel > tunnelParts)
				{
					currentOutdoor = 0;
					outdoorTile = 1;
					
					currentTunnel = 0;
					tunnel = false;
					
					// Picks a new level that differs from lastStreamed and is never 2. With
					// lastStreamed 3 and a roll of 2, the roll becomes 3, matches lastStreamed and
					// becomes 4. With lastStreamed 5 and a roll of 5, it wraps to 1.
					nextTile = UnityEngine.Random.Range(1, maxLevels + 1);
					if (nextTile == lastStreamed)
					{
						nextTile ++;
						if (nextTile > maxLevels)
							nextTile = 1;
					}
					
					if (nextTile == 2)
					{
						nextTile ++;
						
						if (lastStreamed == nextTile)
							nextTile ++;
					}
					
					lastStreamed = nextTile;

					firstSpawn = false;

					SceneController.Instance.policeCtrl.TunnelLetGo();
				}
			}
		}
		yield return null;
		
		// spawning maps
		if (!tunnel)
		{
			map = GetMap(nextTile + "_" + outdoorTile);
		}
		else
		{
			map = GetMap(nextTile + "_1");
		}		
		
		trackNo ++;

		// Every third tile has a one-in-three chance of a police radio message.
		if (trackNo % 3 == 0)
		{
			if (UnityEngine.Random.Range(0, 3) == 0)
				StartCoroutine(SceneController.Instance.policeCtrl.RadioMessage());
		}

		// Tile n is placed at n * tileSize on x plus mapOffset, so trackNo 2 lands at 216.886 +
		// 88.1 = 304.986.
		map.transform.position = new Vector3(MapTileController.tileSize * trackNo, 0, 0) + MapTileController.mapOffset;
		map.collider.enabled = true;
		mapTiles.Add(map);
	}

	private IEnumerator SpawnRoulette()
	{
		yield return null;

		// The roulette is placed 200 to 399 units ahead of the player, in one of six lanes.
		roulette.transform.position = new Vector3(SceneController.Instance.playerCtrl.transform.position.x + UnityEngine.Random.Range(200, 400), -14, PlayerController.firstLane + UnityEngine.Random.Range(0, 6) * PlayerController.laneSpace); 
		roulette.collider.enabled = true;
		roulette.transform.GetChild(0).animation.enabled = true;
		
	}

	private IEnumerator Spawn50Coins()
	{
		yield return null;
		
		bonusCoins.SpawnCoin();
	}

	private IEnumerator DeathMessage ()
	{
		yield return null;

		// Polls twice a second until another 70 units of distance are covered, then counts a
		// passed blockade if the player is still alive.
		float distance = SceneController.Instance.Distance + 70;

		while (distance > SceneController.Instance.Distance)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		if (!SceneController.Instance.isDead)
		{
			Debug.Log("Blockade message");
			
			SceneController.Instance.carCtrl.BlockadesPassed ++;
			StartCoroutine(SceneController.Instance.policeCtrl.DeathMsg());
		}
	}

	private IEnumerator BlockadeMessage()
	{
		yield return null;

		// The warning shows only within the first 2 * outdoorParts + 3 tiles (21 with the default
		// of 9) and for at most ten showings, counted in NitroBlockade.
		if(!SceneController.Instance.isDead && trackNo <= 2 * outdoorParts + 3)
		{
			if (DataFile.Instance.NitroBlockade < 10)
			{
				Debug.Log("Blockade warning");

				DataFile.Instance.NitroBlockade ++;

				MenuController.Instance.HUD.SetBonusResult("Use nitro to break through!");
				MenuController.Instance.HUD.ShowBonusResult(true);
				yield return new WaitForSeconds(1.0f);
				MenuController.Instance.HUD.ShowBonusResult(false);
			}
		}
	}

	public void CoinsCollected()
	{
		bonusCoins.Reset();
	}
}
