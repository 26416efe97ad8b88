/*
 * Creates the player car, camera, pickups, traffic and map controllers of the playing scene, then
 * hands the controllers to the SceneController held in the static sceneController. Prefabs are not
 * built up front: RegisterPrefabs gives the engine one factory per resource path, and each factory
 * builds its object when the scripts load that path. Positions across the road go through Lane,
 * and Structure uses it to lay out the children that mark where coins, hearts and blockades go.
 */
using UnityEngine;

/// <summary>
/// The gameplay half of BASE_SCENE and the prefabs that the scripts load from Resources, built in code.
/// Cars drive along +x at the road height; lanes run along z from PlayerController.firstLane.
/// </summary>
public static partial class GameStart
{
	/// <summary>
	/// Height of the cars on the road, the one OilSpill and PoliceBlockade place their objects at.
	/// </summary>
	const float RoadY = -15.4f;

	/// <summary>
	/// The scene's SceneController, for the menus to wire.
	/// </summary>
	static SceneController sceneController;

	static void BuildWorld()
	{
		GameObject scene = new GameObject("SceneController");
		// Stored in the static field before the UI is built, because BuildUI reads it to wire the
		// menus.
		sceneController = scene.AddComponent<SceneController>();

		// The player and its PlayerStart marker share one position: lane 2 (the third lane from
		// firstLane), at road height, at x 0.
		Vector3 start = new Vector3(0f, RoadY, Lane(2));
		new GameObject("PlayerStart").transform.position = start;

		GameObject player = new GameObject("Player");
		player.transform.position = start;
		// Ignore Raycast: the police's look-ahead ray passes the player's pickup sphere.
		player.layer = 2;
		PlayerController playerCtrl = player.AddComponent<PlayerController>();
		playerCtrl.nitroFull = Clip("PlayerCars/nitro_full");
		// A scratch tops the nitro tank up by a tenth of the base tank (NitroAttribute.boostCapacity 300).
		playerCtrl.boostScratchBonus = 30;
		CarController carCtrl = player.AddComponent<CarController>();
		carCtrl.quickStartDistance = 200;
		carCtrl.scratchSounds.Add(Clip("PlayerCars/scratch_01"));
		carCtrl.scratchMsg.AddRange(new[] { "Scratch!", "Ouch!", "Careful!" });
		carCtrl.smokeParticles = (GameObject)Resources.Load("Particles/smoke");
		carCtrl.explosionParticles = (GameObject)Resources.Load("Particles/explosion");
		UpgradeAttributes upgrades = player.AddComponent<UpgradeAttributes>();
		// One value per upgrade level, level 1 first.
		upgrades.EngineSpeed = new[] { 2, 4, 6 };
		upgrades.EngineSteering = new[] { 1, 2, 3 };
		player.AddComponent<AudioSource>().loop = true;
		player.AddComponent<PlayerAI>();
		// A solid box 3 long in the driving direction, 1.2 across and 1 high. It is lifted so that
		// its bottom sits 0.1 above the car's origin.
		Box(player, new Vector3(0f, 0.6f, 0f), new Vector3(3f, 1f, 1.2f), false);

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// The camera sits 8 behind the start along x and 4 above the road, centred on z midway
		// between the first and last lane.
		cam.transform.position = new Vector3(-8f, RoadY + 4f, (PlayerController.firstLane + PlayerController.lastLane) * 0.5f);

		GameObject bonus = new GameObject("Bonus");
		bonus.layer = (int) LayersController.Layers.BonusRoulette;
		Roulette roulette = bonus.AddComponent<Roulette>();
		roulette.initialSpeed = 500;
		roulette.bonusStart = Clip("Bonus/bonus_start");
		roulette.bonusFail = Clip("Bonus/bonus_fail");
		// Box returns the collider, so the trigger can be switched off here. The trigger and the
		// roulette animation both start disabled.
		Box(bonus, Vector3.zero, new Vector3(1.5f, 1f, 1.5f), true).enabled = false;
		Part(bonus.transform, "roulette_model", Vector3.zero).AddComponent<Animation>().enabled = false;

		GameObject coins50 = new GameObject("50_coins");
		coins50.layer = (int) LayersController.Layers.Coins50;
		Coins50 extra = coins50.AddComponent<Coins50>();
		extra.amplitude = 2;
		extra.frequency = 2;
		coins50.AddComponent<TrailRenderer>().enabled = false;
		SphereCollider coins50Trigger = coins50.AddComponent<SphereCollider>();
		coins50Trigger.isTrigger = true;
		// The pickup trigger is raised one unit above the coins' origin and starts disabled, like
		// the trail and the animation.
		coins50Trigger.center = Vector3.up;
		coins50Trigger.enabled = false;
		Part(coins50.transform, "coins_model", Vector3.zero).AddComponent<Animation>().enabled = false;

		GameObject oil = new GameObject("OilSpill");
		oil.layer = (int) LayersController.Layers.OilSpill;
		oil.AddComponent<OilSpill>();
		// The oil trigger is 4 long and 2 across, a thin slab from 0.3 to 0.1 below the oil's
		// origin.
		Box(oil, new Vector3(0f, -0.2f, 0f), new Vector3(4f, 0.2f, 2f), true);

		// The personal-best marker starts 1000 behind the start along x and the friend marker
		// starts at x 0; both share the same height and z.
		new GameObject("PersonalBest").transform.position = new Vector3(-1000f, -15.18f, 37f);
		new GameObject("FriendBest").transform.position = new Vector3(0f, -15.18f, 37f);
		new GameObject("Skidmarks").AddComponent<Skidmarks>();

		MapTileController maps = new GameObject("Maps").AddComponent<MapTileController>();
		maps.levelProbabilities.Add(new MapTileController.ProbabilitySetup());
		// One tunnel tile (Levels/!ART_LEVEL_02): a second tunnel part would reuse it, and the road after the
		// tunnel would start a tile short, with the blockade behind the car.
		maps.tunnelParts = 1;

		// Lanes 0 to 3 drive along with the player, slowest first; lanes 4 and 5 come towards it.
		CivilCarsController cars = new GameObject("Traffic").AddComponent<CivilCarsController>();
		// Six lanes get six speeds. The loop below adds one minimum gap of 40 and one maximum gap
		// of 80 for each lane, indexed the same way as the speeds.
		cars.lanesSpeeds = new[] { -2f, -4f, -6f, -8f, 6f, 8f };
		for (int i = 0; i < 6; i++)
		{
			cars.lanesQueuesMinDistances.Add(40);
			cars.lanesQueuesMaxDistances.Add(80);
		}

		TrackCoinsController coins = new GameObject("TrackCoins").AddComponent<TrackCoinsController>();
		TrackHPController hearts = new GameObject("TrackHP").AddComponent<TrackHPController>();
		PoliceBlockade blockade = new GameObject("PoliceBlockade").AddComponent<PoliceBlockade>();

		GameObject musicManager = new GameObject("MusicManager");
		musicManager.AddComponent<AudioSource>();
		MusicManager music = musicManager.AddComponent<MusicManager>();
		music.musicSource = Part(musicManager.transform, "Music", Vector3.zero).AddComponent<AudioSource>();
		new GameObject("SoundsManager").AddComponent<SoundsManager>();

		// The controllers are handed to the SceneController only here, after all of them exist.
		sceneController.playerCtrl = playerCtrl;
		sceneController.carCtrl = carCtrl;
		sceneController.mapsCtrl = maps;
		sceneController.carsCtrl = cars;
		sceneController.coinsCtrl = coins;
		sceneController.hpCtrl = hearts;
		sceneController.blockade = blockade;
	}

	static void RegisterPrefabs()
	{
		// Each registration stores a factory, not an object. The lambda runs when its path is
		// loaded, so any captured loop value must be a per-iteration copy, as in the blockade and
		// heart loops below.
		Engine.RegisterPrefab("Cars/PLAYER_CARS", () =>
		{
			GameObject root = new GameObject("PLAYER_CARS");
			for (int i = 1; i <= 8; i++)
			{
				// Eight models, player_car_01 to player_car_08, all tagged playerModels. Each gets
				// its own nitro and movement components.
				GameObject car = Model(root.transform, "player_car_0" + i, Vector3.zero, "playerModels");
				car.AddComponent<NitroAttribute>();
				car.AddComponent<MovementAttribute>().turnSpeed = 10f;
				// side is −1 and then 1, giving the left trail at z −0.5 and the right trail at z
				// +0.5. Both sit 1.5 behind the car's origin and 0.3 up.
				for (int side = -1; side <= 1; side += 2)
					Part(car.transform, side < 0 ? "trail_left" : "trail_right", new Vector3(-1.5f, 0.3f, side * 0.5f)).AddComponent<TrailRenderer>().enabled = false;
				Part(car.transform, "LIGHTS", Vector3.zero).AddComponent<Light>();
			}
			return root;
		});
		Engine.RegisterPrefab("Cars/CARS", () =>
		{
			GameObject root = new GameObject("CARS");
			for (int i = 1; i <= 3; i++)
				Model(root.transform, "traffic_car_0" + i, Vector3.zero, "carModels");
			return root;
		});
		Engine.RegisterPrefab("Cars/Police", () =>
		{
			// A null parent leaves the police car at the root of the scene.
			GameObject police = Model(null, "Police", Vector3.zero);
			police.layer = (int) LayersController.Layers.ChasingPolice;
			PoliceCarController ctrl = police.AddComponent<PoliceCarController>();
			ctrl.deathSounds.Add(Clip("Police/police_death_01"));
			ctrl.radioSounds.Add(Clip("Police/police_radio_01"));
			ctrl.deathMsg.AddRange(new[] { "Cop down!", "Police wrecked!" });
			police.AddComponent<PoliceAttribute>();
			police.AddComponent<AudioSource>().clip = Clip("Police/police_siren_01_loop");
			// The body; SceneController and PoliceBlockade add a second box, switched off.
			Box(police, new Vector3(0.48f, 0.48f, 0f), new Vector3(3.12f, 1f, 1.34f), false);
			Part(police.transform, "police_car_lights", Vector3.up).AddComponent<Light>();
			Part(police.transform, "LIGHTS", Vector3.zero).AddComponent<Light>();
			return police;
		});
		Engine.RegisterPrefab("Cars/Police_hummer", () =>
		{
			// The hummer starts at −10000 on every axis, far from the road, with a kinematic body
			// frozen on all axes and its collider switched off.
			GameObject hummer = Model(null, "Police_hummer", Vector3.one * -10000f);
			hummer.AddComponent<HummerAttributes>();
			hummer.AddComponent<HummerAI>();
			hummer.AddComponent<HummerController>();
			hummer.AddComponent<AudioSource>().clip = Clip("Police/hummer_engine_loop");
			Rigidbody body = hummer.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			body.constraints = RigidbodyConstraints.FreezeAll;
			Box(hummer, new Vector3(0f, 0.5f, 0f), new Vector3(3.5f, 1.2f, 1.5f), false).enabled = false;
			Part(hummer.transform, "LIGHTS", Vector3.zero).AddComponent<Light>();
			return hummer;
		});
		Engine.RegisterPrefab("Helicopter/Heli01", () =>
		{
			GameObject heli = Model(null, "Heli01", Vector3.zero);
			AudioSource engine = heli.AddComponent<AudioSource>();
			engine.clip = Clip("Helicopter/heli_engine_loop");
			engine.loop = true;
			heli.AddComponent<HeliAttributes>();
			return heli;
		});

		Engine.RegisterPrefab("Features/coin", () =>
		{
			GameObject coin = Model(null, "coin", Vector3.zero);
			coin.layer = (int) LayersController.Layers.TrackCoins;
			coin.AddComponent<Animation>();
			return coin;
		});
		Engine.RegisterPrefab("Features/Heart_HP", () =>
		{
			GameObject heart = Model(null, "Heart_HP", Vector3.zero);
			heart.layer = (int) LayersController.Layers.PlayerHP;
			heart.AddComponent<Animation>();
			heart.AddComponent<SphereCollider>().isTrigger = true;
			return heart;
		});
		Engine.RegisterPrefab("Features/magnet", () => Model(null, "magnet", Vector3.zero));
		// The skidmark template starts at −100 on every axis.
		Engine.RegisterPrefab("Features/skidmark", () => Model(null, "skidmark", Vector3.one * -100f));
		Engine.RegisterPrefab("Features/HeliProjector", () => Model(null, "HeliProjector", Vector3.zero));

		// Where the items go: children at lane centres, relative to where the controllers place each structure.
		int[][] blockades = { new[] { 0, 1, 2 }, new[] { 2, 3, 4 }, new[] { 3, 4, 5 } };
		// Makes Police_blockade1 to Police_blockade3, each a single row across three neighbouring
		// lanes, laid out relative to z 28.
		for (int b = 0; b < blockades.Length; b++)
		{
			// Copied into a local inside the loop body, so each factory keeps its own lane triple.
			int[] lanes = blockades[b];
			Engine.RegisterPrefab("Features/Police_blockade" + (b + 1), () => Structure("Police_blockade", lanes, 1, 28f));
		}
		// Ten rows on lanes 0, 2 and 4 make 30 markers, with rows at x 0 to 54, laid out relative
		// to the map offset's z.
		Engine.RegisterPrefab("CoinsStructures/Structure_01", () => Structure("Structure_01", new[] { 0, 2, 4 }, 10, MapTileController.mapOffset.z));
		for (int h = 1; h <= 4; h++)
		{
			// The for variable h is a single variable shared by every iteration, so the lambdas
			// capture this per-iteration copy instead. Without it, every factory would read h as
			// it is after the loop, which is 5.
			int hearts = h;
			// HP_Structure_0h puts h markers in a line along lane h; for example, HP_Structure_03
			// has three markers in lane 3 at x 0, 6 and 12.
			Engine.RegisterPrefab("HPStructure/HP_Structure_0" + h, () => Structure("HP_Structure", new[] { hearts }, hearts, MapTileController.mapOffset.z));
		}

		// Road tiles: a trigger slab of one tile under the cars, reached by the player's pickup sphere.
		for (int i = 1; i <= 5; i++)
			for (int j = 1; j <= 3; j++)
			{
				// Level 2 has a single tile named !ART_LEVEL_02, while every other level gets
				// three variants, such as !ART_LEVEL_03_02.
				string name = i == 2 ? "!ART_LEVEL_02" : "!ART_LEVEL_0" + i + "_0" + j;
				Engine.RegisterPrefab("Levels/" + name, () =>
				{
					// name is declared inside the loop body, so each factory keeps the name from
					// its own iteration.
					GameObject tile = new GameObject(name);
					tile.layer = (int) LayersController.Layers.RoadTiles;
					// The slab is tileSize long along x, 20 across and 1 thick, with its top at
					// the tile's origin.
					Box(tile, new Vector3(0f, -0.5f, 0f), new Vector3(MapTileController.tileSize, 1f, 20f), true);
					return tile;
				});
				// Breaking after the first j registers level 2 only once, so the loops make 4 × 3
				// + 1 = 13 tile prefabs.
				if (i == 2)
					break;
			}

		foreach (string effect in new[] { "bonus_particle", "scratch_particle", "close_miss_particle", "Heart_collect", "smoke", "explosion" })
		{
			string name = effect;
			// Each effect is an object named after its path, holding a default ParticleSystem and
			// nothing else.
			Engine.RegisterPrefab("Particles/" + name, () =>
			{
				GameObject particle = new GameObject(name);
				particle.AddComponent<ParticleSystem>();
				return particle;
			});
		}
	}

	/// <summary>
	/// Centre of a lane, counted from 0.
	/// </summary>
	static float Lane(int lane)
	{
		// Lanes are evenly spaced along z: lane 0 is at firstLane, and each further lane adds
		// laneSpace.
		return PlayerController.firstLane + lane * PlayerController.laneSpace;
	}

	static AudioClip Clip(string path)
	{
		// Paths are relative to Sounds/. The cast throws InvalidCastException if the resource is
		// not an AudioClip, while a missing resource stays null.
		return (AudioClip)Resources.Load("Sounds/" + path);
	}

	static GameObject Part(Transform parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// The position is local, so it is an offset from the parent, or a world position when the
		// parent is null.
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// A visible model with a tag.
	/// </summary>
	static GameObject Model(Transform parent, string name, Vector3 localPosition, string tag = "Untagged")
	{
		GameObject go = Part(parent, name, localPosition);
		// Only the player and traffic car models pass a tag of their own; every other model keeps
		// Untagged.
		go.tag = tag;
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		// The collider is returned so callers can switch it off.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A structure whose children mark the lanes' centres, in rows 6 apart along x; z0 is the z that the
	/// structure is placed at.
	/// </summary>
	static GameObject Structure(string name, int[] lanes, int rows, float z0)
	{
		GameObject root = new GameObject(name);
		// Rows go first and lanes second, so children are made row by row. Structure_01, with 10
		// rows on 3 lanes, has 30 children, and the fourth is row 1 in lane 0, at x 6.
		for (int row = 0; row < rows; row++)
			foreach (int lane in lanes)
				Part(root.transform, "item", new Vector3(row * 6f, 0f, Lane(lane) - z0));
		return root;
	}
}
