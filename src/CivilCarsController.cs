/*
 * Keeps a fixed pool of traffic cars, spawns them into lanes from a queue ordered by world x,
 * moves them every frame and puts them back in the pool once they fall behind the player. Awake
 * builds the pool with CreateCars. StartSpawn seeds one queue entry per lane and starts
 * ControlSpawn, which pops the nearest entry when the player comes within range, calls CreateCar
 * and queues that lane again further ahead. The lists civilCars, carLane and carStatus share
 * indices, so they must only shrink together through RemoveFromLists. A car leaves carModels when
 * it is spawned and is added back when it is deleted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CivilCarsController : MonoBehaviour
{
    #region private variables
    private List<AudioClip> trafficEngine;

    /// <summary>
    /// Index i in civilCars, carLane and carStatus always describes the same active car.
    /// </summary>
    private List<GameObject> civilCars;
    private List<int> carLane;
    /// <summary>
    /// False marks a crashed car that Update no longer moves; it stays active until it falls
    /// behind.
    /// </summary>
    private List<bool> carStatus;
    /// <summary>
    /// Pool of idle cars: CreateCar takes from the front, and DeleteCar and DeleteCarNow append to
    /// the end.
    /// </summary>
    private List<GameObject> carModels;

    private GameObject carsList;
    /// <summary>
    /// While true, ControlSpawn spawns nothing and Update also removes cars more than 60 units
    /// ahead of the player.
    /// </summary>
    private bool spawnPaused;
    private float height;
    private GameObject player;
    private bool spawnPolice;
    private bool spawnStopped;
    /// <summary>
    /// Set once speed reaches catchUpTargetSpeed and cleared only by Restart; while set, every
    /// requeue gap grows by half the speed.
    /// </summary>
    private bool catchUp;
    private bool trafficFreezed;
    #endregion private variables

    #region public variables

    /// <summary>
    /// Update indexes this with the stored 0-based lane, while GetLaneSpeed takes the lane minus
    /// one.
    /// </summary>
    public float[] lanesSpeeds = new float[6];
    public float[] catchUpSpeedPercentage = new float[6];

    public int maxCarsToSpawn = 20;

    public List<int> lanesQueuesMinDistances = new List<int>(6);
    public List<int> lanesQueuesMaxDistances = new List<int>(6);

    /// <summary>
    /// Key is the world x at which a car is due and value is its lane. Ascending keys put the
    /// nearest entry at index 0, and keys must be unique.
    /// </summary>
    public SortedList<int, int> carQueue = new SortedList<int, int>();

    #endregion public variables
    int maxTrafficEngineClips = 3;
    Vector3 translation = new Vector3(0, 0, 0);

    public int catchUpTargetSpeed = 20;//speed which is reached to spawn legions of traffic cars

    public float attachSoundProbability = 0.25f;
    public float volumePercentage = 0.5f;

    private void Awake()
    {
        // Cars ride 0.2 units above the PlayerStart object.
        height = GameObject.Find("PlayerStart").transform.position.y + 0.2f;
        player = SceneController.Instance.playerCtrl.gameObject;
        civilCars = new List<GameObject>();
        carLane = new List<int>();
        carStatus = new List<bool>();
        trafficEngine = new List<AudioClip>();
        carModels = new List<GameObject>();
        CreateCars();
    }

    void Start()
    {
        // Start runs after Awake has filled the pool, so every pooled car with exactly one child
        // loses that child on Low quality.
        if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.Low)
        {
            for (int i = 0; i < carModels.Count; i++)
            {
                if (carModels[i].transform.childCount == 1)
                {
                    Destroy(carModels[i].transform.GetChild(0).gameObject);
                }
            }
        }
    }

    public void Restart()
    {
        // StopSpawn runs its body only after its first yield, on the next frame, so it stops
        // ControlSpawn and empties the queue after this method returns.
        StartCoroutine(StopSpawn());
        // The i--, i++ pair keeps i at 0, so each pass deletes the first car and RemoveFromLists
        // shrinks the lists until they are empty.
        for (int i = 0; i < civilCars.Count; i--, i++)
        {
            DeleteCarNow(civilCars[i]);
            RemoveFromLists(i);
        }
        spawnPaused = false;
        civilCars.Clear();
        carLane.Clear();
        carStatus.Clear();
        carQueue.Clear();
        trafficFreezed = false;
        spawnPolice = false;
        catchUp = false;
    }

    public float GetLaneSpeed(int lane)
    {
        // Lane 1 reads lanesSpeeds[0].
        return lanesSpeeds[lane - 1];
    }

    private void CreateCars()
    {
        for (int i = 1; i <= maxTrafficEngineClips; i++)
        {
            trafficEngine.Add((AudioClip)Resources.Load("Sounds/TrafficCars/car_engine_0" + i + "_loop"));
        }
        //useless assets load to initialize this group
        GameObject tmp = (GameObject)Instantiate(Resources.Load("Cars/CARS"));

        // Finds the tagged models brought into the scene by the CARS instance above; that instance
        // is destroyed once the copies exist.
        GameObject[] carModelPrefabs = GameObject.FindGameObjectsWithTag("carModels");

        carsList = new GameObject("CARS_LIST");//grouping for hierarchy-view
        GameObject carsLP = new GameObject("CARS_LP");//grouping for hierarchy-view

        int carModelIndex = 0;

        // Models are handed out round robin: with 3 prefabs and 20 cars the indices run 0,1,2,0,…,
        // giving 7, 7 and 6 copies.
        for (int i = 0; i < maxCarsToSpawn; i++)
        {
            if (carModelIndex > carModelPrefabs.Length - 1)
            {
                carModelIndex = 0;
            }
            GameObject car = (GameObject)Instantiate(carModelPrefabs[carModelIndex]);
            car.name = "traffic_car";
            car.transform.parent = carsList.transform;
            car.layer = (int) LayersController.Layers.Traffic;
            car.AddComponent<Rigidbody>();
            car.rigidbody.drag = 1;
            car.rigidbody.angularDrag = 1;
            car.rigidbody.useGravity = false;
            // Cars are moved by transform in Update, so physics is frozen, and the collider stays
            // off until CreateCar enables it.
            car.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
            car.rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
            car.rigidbody.isKinematic = true;
            BoxCollider col = car.AddComponent<BoxCollider>();
            col.isTrigger = false;
            col.enabled = false;
            col.size = new Vector3(2.82f, 1, 1.14f);
            col.center = new Vector3(0.48f, 0, 0);

            // Random.Range(0, 100) gives an int from 0 to 99; with 0.25 the test is < 25, which
            // passes for 25 of 100 values. The clip index range is 0 to 2.
            if (Random.Range(0, 100) < attachSoundProbability * 100)
            {
                car.AddComponent<AudioSource>();
                car.audio.clip = trafficEngine[Random.Range(0, maxTrafficEngineClips)];
                car.audio.rolloffMode = AudioRolloffMode.Linear;
                car.audio.playOnAwake = false;
                car.audio.Stop();
            }

            carModels.Add(car);
            carModelIndex++;

            // Each car gets its own light probe anchor, which Update moves by the same amount as
            // the car.
            GameObject carLP = new GameObject("car_lp");
            car.GetComponent<MeshRenderer>().lightProbeAnchor = carLP.transform;

            carLP.transform.parent = carsLP.transform; // grouping for hierarchy-view
            LightProbesHelper lpHelper = car.AddComponent<LightProbesHelper>();
            lpHelper.lightProbeAnchor = carLP;

        }

        Destroy(tmp);
    }

    public void SpawnPolice()
    {
        if (!spawnPolice)
        {
            spawnPolice = true;
        }
    }

    public void PauseSpawn()
    {
        spawnPaused = true;
    }

    public void StartSpawn()
    {
        // Restarts only if spawning was not paused, or if it was paused, fewer than six lanes are
        // queued and traffic is not frozen. StopAllCoroutines also cancels any pending DeleteCar
        // or DisableRigidbody on this component.
        if (!spawnPaused || (carQueue.Count < 6 && !trafficFreezed))
        {
            //Stop if previous corutine has not stoped
            StopAllCoroutines();

            //Create first test spawns
            int pos = (int)player.transform.position.x + 70;
            // Queues each lane 0 to 5 that has no entry yet, 70, 75, … 95 units ahead: player x
            // 100 gives keys 170 to 195. pos still advances for lanes that are skipped.
            for (int i = 0; i < 6; i++)
            {
                if (!carQueue.ContainsValue(i))
                {
                    carQueue.Add(pos, i);
                }
                pos += 5;
            }
            //Start spawning cars
            StartCoroutine("ControlSpawn");
        }
        // Both flags are cleared even when spawning was not restarted.
        trafficFreezed = false;
        spawnPaused = false;
    }

    public void FreezeTraffic(bool freeze)
    {
        trafficFreezed = freeze;
    }

    private void Update()
    {
        for (int i = 0; i < civilCars.Count; i++)
        {
            if (carStatus[i])
            {
                // Cars travel toward negative x at their lane's speed, scaled by frame time.
                translation.x = -lanesSpeeds[carLane[i]] * Time.deltaTime;
                civilCars[i].transform.position += translation;
                civilCars[i].renderer.lightProbeAnchor.transform.position += translation;
            }

            // A car is removed 20 units behind the player, or more than 60 ahead while paused. i--
            // keeps the car shifted into slot i from being skipped.
            if (civilCars[i].transform.position.x < player.transform.position.x - 20
                || (spawnPaused && civilCars[i].transform.position.x > player.transform.position.x + 60))
            {
                StartCoroutine(DeleteCar(civilCars[i]));
                RemoveFromLists(i);
                i--;
            }
        }
    }

    private void RemoveFromLists(int i)
    {
        carStatus.RemoveAt(i);
        civilCars.RemoveAt(i);
        carLane.RemoveAt(i);
    }

    IEnumerator ControlSpawn()
    {
        int pos = 0;
        int lane = 0;

        while (true)
        {
            //allow to spawn legions of traffic during high speeds
            if (!catchUp && SceneController.Instance.SpeedValue >= catchUpTargetSpeed)
            {
                catchUp = true;
            }

            //manualy add new queue
            if (carQueue.Count > 0)
            {
                // Acts only when the nearest queued x is within 70 units of the player and
                // spawning is not paused.
                if (carQueue.Keys[0] < player.transform.position.x + 70 && !spawnPaused)
                {
                    // A pending police spawn replaces the next lane 2 car, once for each
                    // SpawnPolice call.
                    if (spawnPolice && carQueue.Values[0] == 2)
                    {
                        spawnPolice = false;
                        StartCoroutine(SceneController.Instance.policeCtrl.SpawnPolice());
                    }
                    else
                    {
                        CreateCar(carQueue.Values[0], carQueue.Keys[0]);
                    }
                    lane = carQueue.Values[0];
                    carQueue.RemoveAt(0);

                    // The lane is requeued relative to the player, not to the old key.
                    // Random.Range with ints excludes the max; with catchUp, speed 40 adds 20.
                    pos = (int)player.transform.position.x + 70 + Random.Range(lanesQueuesMinDistances[lane], lanesQueuesMaxDistances[lane]);//spawn_point + range
                    if (catchUp)
                    {
                        pos += (int)(SceneController.Instance.SpeedValue / 2);
                    }
                    // SortedList rejects duplicate keys, so the position moves on by 3 until it is
                    // free.
                    while (carQueue.Keys.Contains(pos))
                    {
                        pos += 3;
                    }
                    carQueue.Add(pos, lane);
                }
            }
            // Polls ten times per second.
            yield return new WaitForSeconds(0.1f); // 1 / 0.1f = 10 test per second
        }
    }

    /// <summary>
    /// Same reset as DeleteCar, but done at once instead of a frame later. The car is parked at the
    /// origin and returned to the pool.
    /// </summary>
    private void DeleteCarNow(GameObject car)
    {
        car.rigidbody.isKinematic = true;
        car.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        car.rigidbody.Sleep();
        car.collider.enabled = false;
        car.transform.position = Vector3.zero;
        carModels.Add(car);
    }

    IEnumerator DeleteCar(GameObject car)
    {
        yield return null;
        car.rigidbody.isKinematic = true;
        car.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        car.rigidbody.Sleep();
        car.collider.enabled = false;
        car.transform.position = Vector3.zero;
        carModels.Add(car);
    }

    public void CrashCar(GameObject traffic)
    {
        // The car stays in the lists and stops moving; IndexOf gives -1 for a car that is not
        // active, in which case only the delayed disable runs.
        int indx = civilCars.IndexOf(traffic);
        if (indx >= 0 && indx < carStatus.Count)
        {
            carStatus[indx] = false;
        }
        StartCoroutine(DisableRigidbody(traffic));
    }

    IEnumerator DisableRigidbody(GameObject car)
    {
        // After one second the car is frozen again and its collider is disabled.
        yield return new WaitForSeconds(1);
        car.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        car.rigidbody.isKinematic = true;
        car.rigidbody.Sleep();
        car.collider.enabled = false;
    }

    public IEnumerator StopSpawn()
    {

        yield return null;
        spawnStopped = true;
        StopCoroutine("ControlSpawn");
        // Removes cars outside the window from 20 behind to 70 ahead of the player. The cleared
        // queue lets StartSpawn seed all six lanes again.
        for (int i = 0; i < civilCars.Count; i++)
        {
            if (civilCars[i].transform.position.x < player.transform.position.x - 20
                || civilCars[i].transform.position.x > player.transform.position.x + 70)
            {
                StartCoroutine(DeleteCar(civilCars[i]));
                RemoveFromLists(i);
                i--;
            }
        }
        carQueue.Clear();
    }

    private void CreateCar(int lane, int position)
    {
        // With an empty pool the queue entry is still used up, because ControlSpawn requeues the
        // lane anyway.
        if (carModels.Count == 0)
        {
            Debug.Log("No more cars to spawn!");
            return;
        }
        GameObject car = carModels[0];
        carModels.RemoveAt(0);

        // The x is always player x + 60; the queue key only sets when the car appears. Lanes 4 and
        // up face the opposite way.
        float zPos = PlayerController.firstLane + lane * PlayerController.laneSpace;
        float xPos = player.transform.position.x + 60;

        carLane.Add(lane);
        carStatus.Add(true);

        if (lane >= 4)
        {
            car.transform.rotation = Quaternion.Euler(270, -180f, 0);
        }
        else
        {
            car.transform.rotation = Quaternion.Euler(270, 0, 0);
        }

        car.transform.position = new Vector3(xPos, height, zPos);
        car.collider.enabled = true;
        civilCars.Add(car);
        if (car.audio != null)
        {
            // Volume is the sound setting scaled, so 0.8 × 0.5 gives 0.4.
            car.audio.volume = MusicManager.Instance.SoundVolume * volumePercentage;
            car.audio.Play();
        }


    }
}
