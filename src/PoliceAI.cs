/*
 * Drives one pursuit car as a small state machine: GetInput, Crashed and SuspectStopped set a
 * pending state, and TransferState commits it only if the move is allowed from the current state.
 * StartChase resets the car and starts the UpdateState coroutine, which applies pending changes
 * every 0.1 s. Entering Starting lights the car, plays the siren and starts CheckForCars, which
 * raycasts ahead every physics step and picks a target lane. Each GetInput call returns the x
 * speed, from ChaseSuspect or from the give-up and crash slowdowns, and the z steering, from
 * Steering toward snapLane.
 */
using UnityEngine;
using System.Collections;


public class PoliceAI : MonoBehaviour
{
    //number of pixels the police will be offset off screen after the car crashes
    public int outOfScreenOffset = 50;

    //states police can be in
    public enum PoliceState
    {
        Off = 0,
        GoingForward,
        Starting,
        Turning,
        Chasing,
        GivingUp,
        Crashed,
        Stopped,
        MAX
    }

    public enum PoliceBehaviour
	{
		Passive = 0,
		Aggressive = 1
    }
	
	private PlayerController playerControl;
	/// <summary>
	/// currentState is what GetInput acts on, while nextState is only a request that takes effect
	/// through TransferState.
	/// </summary>
	private PoliceState currentState;
	private PoliceState nextState;
	//direction to give player controller	
	private Vector3 input = Vector3.zero;
    private PoliceAttribute policeAttr;
    //a constant speed for driving
    private float laneSpeed;
    /// <summary>
    /// slowRate multiplies speed in GivingUp and Stopped; StartChase resets it to 0.95 and GivingUp
    /// lowers it.
    /// </summary>
    private float slowRate;
	/// <summary>
	/// agressiveTimer is the full wait in seconds before a strike, and timerLeft counts it down
	/// while the car sits 6 to 7 units behind the player.
	/// </summary>
	private float agressiveTimer = 5;
	private float timerLeft = 0;
	/// <summary>
	/// attack is set when that countdown ends and makes ChaseSuspect close in; afterAttack is set
	/// by ResetAggression and makes the car drop back until it is 10 units behind.
	/// </summary>
	private bool attack = false;
	public  bool afterAttack = false;
    private CarState attackSide;
    public CarState drivingState;
	/// <summary>
	/// snapLane is the z of the lane the car is steering toward; Steering switches back to forward
	/// once the car is within 0.2 of it.
	/// </summary>
	public float snapLane;
	public  bool attackPlayer;
	/// <summary>
	/// lastSpeed is the x value returned by the previous GetInput call, and Stopped decays from it.
	/// </summary>
	public  float lastSpeed;
    private AudioClip policeSiren;

    private void Start() 
	{
        // SceneController.Instance must be ready before this Start runs.
        playerControl = SceneController.Instance.playerCtrl;
        policeAttr = gameObject.GetComponent<PoliceAttribute>();
		currentState = PoliceState.Off;
		nextState = PoliceState.Off;
        // Resources.Load returns null when no asset exists at the path, and the as-cast then
        // leaves policeSiren null.
        policeSiren = Resources.Load("Sounds/Police/police_siren_01_loop") as AudioClip;
	}

    /// <summary>
    /// Only the Off state counts as free.
    /// </summary>
    public bool InUse()
    {
        if (currentState == PoliceState.Off)
        {
            return false;
        }
        return true;
    }

	public void StartChase(float lSpeed, bool immidiateChase = false)
	{
        // On a delayed start the car stays Off with GoingForward pending, so the first UpdateState
        // tick moves it to GoingForward. On an immediate start it begins in GoingForward with
        // Starting pending, so the first tick wakes the siren and the lane checks.
        if (!immidiateChase)
        {
            currentState = PoliceState.Off;
            nextState = PoliceState.GoingForward;
        }
        else
        {
            currentState = PoliceState.GoingForward;
            nextState = PoliceAI.PoliceState.Starting;
        }
        // Without a PoliceAttribute the wait falls back to 5 s, but other states still read
        // policeAttr directly.
        if (policeAttr != null)
        {
            timerLeft = agressiveTimer = policeAttr.aggressiveAttackTime;
        }
        else
        {
            timerLeft = agressiveTimer = 5;
        }
		input = Vector3.zero;
		attack = false;
        // Stored negated, so in GoingForward and Starting input.x has the opposite sign of lSpeed.
        laneSpeed = -lSpeed;
		afterAttack = false;
        slowRate = 0.95f;
        // The first target is the lane nearest the car's current z.
        snapLane = GetLanePos(transform.position.z);
        drivingState = CarState.forward;

		// Every call starts another UpdateState coroutine.
		StartCoroutine(UpdateState());
	}

    public void Crashed()
	{
		// Applied at once rather than on the next tick; TransferState accepts Crashed from any
		// state.
		nextState = PoliceState.Crashed;
		TransferState();
    }

	public void SuspectStopped()
	{
		// Accepted only from GoingForward, Starting, Turning or Chasing; from any other state the
		// request stays pending and UpdateState retries it.
		nextState = PoliceState.Stopped;
		TransferState();
	}

    public PoliceState GetState()
	{
		return currentState;
	}

    /// <summary>
    /// Each call also moves the per-call decays and timers forward, so their rate depends on how
    /// often GetInput is called.
    /// </summary>
    public Vector3 GetInput()
	{
        float steering = 0;
        if (currentState == PoliceState.Off)
		{
			return Vector3.zero;
		}
		else
		{
			switch(currentState)
			{

			case PoliceState.GoingForward:
	           		input.x = laneSpeed;
					// Requests Starting once the player is within 4 units on x.
					CheckForSuspect();
					break;
			case PoliceState.Starting:
					input.x = laneSpeed;
					//remove backups
					if (gameObject.transform.position.x < playerControl.transform.position.x - 6)
					{
						// Starting ends only after the car has fallen more than 6 units behind the
						// player on x.
						nextState = PoliceState.Chasing;
					}
					break;
			case PoliceState.Chasing:
                // While the player boosts, the car holds scene speed with no easing. Once it falls
                // more than giveUpDistance behind, it adds to CrashedCount once and asks to give up.
                if (playerControl.isBoost)
                {
                    input.x = SceneController.Instance.SpeedValue;

					if(nextState != PoliceState.GivingUp && gameObject.transform.position.x < playerControl.gameObject.transform.position.x - policeAttr.giveUpDistance)
					{
						SceneController.Instance.policeCtrl.CrashedCount++;
						nextState = PoliceState.GivingUp;
					}
				}
				else
				{
					input.x = ChaseSuspect();
				}
				steering = Steering();
				break;
			case PoliceState.Crashed:
				// The car leaves play once it is outOfScreenOffset behind. Pitch, volume and speed
				// decay on each call, so a speed of 20 becomes 18 and then 16.2.
				if (gameObject.transform.position.x < playerControl.transform.position.x - outOfScreenOffset)
				{
					nextState = PoliceState.Off;
				}
				audio.pitch *= 0.98f;
				audio.volume *= 0.98f;
				input.x *= 0.9f;
				break;
		
			case PoliceState.GivingUp:
                // slowRate drops by giveUpSlowingRate on each call until it is no longer above
                // giveUpSpeedRate. With the defaults, 0.95 drops once to about 0.9, so the car
                // holds about 90% of current speed and drifts off screen.
                if (slowRate > policeAttr.giveUpSpeedRate)
				{
					slowRate -= policeAttr.giveUpSlowingRate;
				}
                input.x = SceneController.Instance.CurrentSpeed * slowRate;
                steering = Steering();


				if (gameObject.transform.position.x < playerControl.gameObject.transform.position.x - outOfScreenOffset)
				{
					nextState = PoliceState.Off;
				}
				break;
            case PoliceState.Stopped:
                // Decays geometrically from the last returned speed: at 0.95, a speed of 20
                // becomes 19 and then 18.05, and any value below 0.1 is set to 0.
                input.x = lastSpeed * slowRate;
                if (input.x < 0.1)
                {
                    input.x = 0;
                }
                break;
            }
		}

		// Steering stays 0 except in Chasing and GivingUp.
		input.z = steering;
		lastSpeed = input.x;
		return input;
	}
	
    /// <summary>
    /// Loops until both the current and pending states are Off, committing a pending change every
    /// 0.1 s, so a request from GetInput takes effect up to a tenth of a second later.
    /// </summary>
    IEnumerator UpdateState()
    {
        yield return null;

        while (currentState != PoliceState.Off || nextState != PoliceState.Off)
        {
            if (currentState != nextState)
            {
                TransferState();
            }
            
            yield return new WaitForSeconds(0.1f);
        }
    } 

    //steering left or right doesn't factor in speed
    private float Steering()
    {
        // turningLeft returns +turnSpeed until snapLane is less than 0.2 above z, and the other
        // turn mirrors this with -turnSpeed. On the call that arrives, it still returns the turn
        // and switches to forward for the next call.
        if (drivingState == CarState.forward)
        {
            return 0;
        }

        if (drivingState == CarState.turningLeft)
        {
            if ((snapLane - transform.position.z) < 0.2f)
            {
                drivingState = CarState.forward;
            }

            return policeAttr.turnSpeed;
        }
        else
        {
            if ((transform.position.z - snapLane) < 0.2f)
            {
                drivingState = CarState.forward;
            }
            return -policeAttr.turnSpeed;
        }
    }

    //check which cars to avoid
    private IEnumerator CheckForCars()
    {
        // Runs every physics step after AwakePolice until the car is Off or Crashed.
        yield return null;

        while (currentState != PoliceState.Off && currentState != PoliceState.Crashed)
        {
            //while turning, keep the target lane close to the car
            if (drivingState != CarState.forward)
            {
                // If the car is more than 2.48 from its target mid-turn, the target resets to the
                // nearest lane.
                if (Mathf.Abs(transform.position.z - snapLane) > 2.48f)
                {
                    snapLane = GetLanePos(transform.position.z);
                }


                yield return new WaitForFixedUpdate();
                continue;
            }

            // The ray starts 1 unit back and 0.5 up and looks along +x for 6 units plus one per 10
            // of scene speed, so a speed of 35 gives 6 + 3 = 9.
            Vector3 origin = gameObject.transform.position + new Vector3(-1.0f, 0.5f, 0);
            int NewState = (int)CarState.forward;
            float distCheck = 6 + (int)(SceneController.Instance.SpeedValue / 10f);

            //Check front
            if (NewState == (int)CarState.forward &&
                Physics.Raycast(origin, Vector3.right, distCheck))
            {
                // When something is ahead, a car near the last lane turns right and one near the
                // first lane turns left. Otherwise Random.Range(1, 3) picks the integer 1 or 2.
                if (gameObject.transform.position.z > PlayerController.lastLane - (PlayerController.laneSpace * 2.5f))
                {
                    NewState = (int)CarState.turningRight;
                }
                else if(gameObject.transform.position.z < PlayerController.firstLane + (PlayerController.laneSpace * 1.5f))
                {
                    NewState = (int)CarState.turningLeft;
                }
                else
                {
                    NewState = Random.Range(1, 3);
                }
           }

            //Check right
            if (NewState == (int)CarState.turningLeft)
            {
                // Cancels a turn when the car is already more than 0.2 past the outer lane on that
                // side.
                if (gameObject.transform.position.z >= (PlayerController.lastLane + 0.2f))
                {
                    NewState = (int)CarState.forward;
                }
            }

            //Check left
            if (NewState == (int)CarState.turningRight)
            {
                if (gameObject.transform.position.z <= (PlayerController.firstLane - 0.2f))
                {
                    NewState = (int)CarState.forward;
                }
            }

            //change lanes
            if (NewState == (int)CarState.turningLeft)
            {
                // The new target is the lane about one lane (2.48) over in the turn's direction.
                snapLane = GetLanePos(transform.position.z + 2.48f);
            }
            else if (NewState == (int)CarState.turningRight)
            {
                snapLane = GetLanePos(transform.position.z - 2.48f);
            }
            drivingState = (CarState)NewState;

            yield return new WaitForFixedUpdate();
        }
    }

    //returns the position of the closest lane
    private float GetLanePos(float pos)
    {
        // Rounds by flooring, with the +1 shifting the boundary. With firstLane 0 and laneSpace
        // 2.5, pos 1.6 gives floor(2.6 / 2.5) = 1, which is lane 2.5, while pos 1.4 gives lane 0.
        return PlayerController.firstLane + ((int)Mathf.Floor((pos - PlayerController.firstLane + 1) / PlayerController.laneSpace) * PlayerController.laneSpace);
    }

    #region determining dx
    /// <summary>
    /// Returns the next x speed, eased by Lerp toward a multiple of scene speed; easing from 20
    /// toward 30 at 0.1 gives 21.
    /// </summary>
    private float ChaseSuspect()
    {
        float grabSpeed = 0;
        float speed = SceneController.Instance.SpeedValue;
        if (!afterAttack)
        {
            if (!attack)
            {
                // At 6 to 15 units behind with time left, the car closes at 1.03x. At 6 to 7
                // behind it matches speed and counts down timerLeft, striking when it reaches 0,
                // while at 7 to 15 behind the countdown refills.
                if (gameObject.transform.position.x < playerControl.gameObject.transform.position.x - 6)
                {
                    if (gameObject.transform.position.x > playerControl.gameObject.transform.position.x - 15 && timerLeft > 0)
                    {
                        grabSpeed = Mathf.Lerp(input.x, speed * 1.03f, 0.1f);

                        if (gameObject.transform.position.x > playerControl.gameObject.transform.position.x - 7)
                        {
                            timerLeft -= Time.deltaTime;
                            grabSpeed = Mathf.Lerp(input.x, speed, 0.1f);
                            if (timerLeft <= 0)
                            {
                                attack = true;
                            }
                        }
                        else
                            timerLeft = agressiveTimer;
                    }
                }
            }
            else
            {
                // During a strike, the car pushes to 1.1x only when it is more than 2 behind and
                // within 1 of the player's z.
                if (gameObject.transform.position.x < playerControl.gameObject.transform.position.x - 2)
                {
                    if (Mathf.Abs(gameObject.transform.position.z - playerControl.transform.position.z) < 1)
                    {
                        grabSpeed = Mathf.Lerp(input.x, speed * 1.1f, 0.1f);
                    }
                    else
                        grabSpeed = Mathf.Lerp(input.x, speed, 0.1f);
                }
                else
                    grabSpeed = Mathf.Lerp(input.x, speed, 0.1f);
            }
        }
        else
        {
            // After a miss, it eases strongly (0.5) toward 0.8x until it is more than 10 behind,
            // and can then queue another strike.
            grabSpeed = Mathf.Lerp(input.x, speed * 0.8f, 0.5f);
            if (gameObject.transform.position.x < playerControl.gameObject.transform.position.x - 10)
            {
                afterAttack = false;
            }
        }

        // Being more than 15 behind always overrides the above with 1.2x to catch up.
        if (gameObject.transform.position.x < playerControl.gameObject.transform.position.x - 15)
        {
            grabSpeed = Mathf.Lerp(input.x, speed * 1.2f, 0.1f);
            
        }

        // If no branch set a value, for example when closer than 6 before a strike, the car eases
        // toward matching speed.
        if (grabSpeed == 0)
        {
            grabSpeed = Mathf.Lerp(input.x, speed, 0.1f);
        }

        return grabSpeed;
    }
    #endregion

    /// <summary>
    /// A true argument refills the full wait, while false caps the wait at 1 s for a quick retry.
    /// </summary>
    public void ResetAggression(bool resetFullTime)
	{
		if(resetFullTime)
		{
			timerLeft = agressiveTimer;
		}
		else
		{
            if(timerLeft > 1)
			{
                timerLeft = 1;
			}
		}

		attack = false;
		afterAttack = true;

        // A car in mid-turn is sent back: drivingState moves one enum step, and snapLane moves one
        // laneSpace opposite to the turn.
        if (drivingState != CarState.forward)
	    {
			//free up the lane they are blocking
            if (drivingState == CarState.turningLeft)
            {
                drivingState = drivingState + 1;
                snapLane -= PlayerController.laneSpace;
            }
            else
            {
                drivingState = drivingState - 1;
                snapLane += PlayerController.laneSpace;
            }
        }

	}

	#region testing game states
	private void CheckForSuspect()
	{
        if (Mathf.Abs(playerControl.transform.position.x - gameObject.transform.position.x) < 4)
        {
            nextState = PoliceAI.PoliceState.Starting;
            timerLeft = agressiveTimer;
        }
	}
	#endregion

	#region updating game states
	private void SwapStates()
	{
		currentState = nextState;
	}

    /// <summary>
    /// Crashed is accepted from any state; any other request commits only if it is listed for the
    /// current state and otherwise stays pending.
    /// </summary>
    private void TransferState()
    {
        //crashed can happen in anystate
        if (nextState == PoliceState.Crashed)
        {
            SwapStates();
            return;
        }

        switch (currentState)
        {
            case PoliceState.Off:
                {
                    if (nextState == PoliceState.GoingForward)
                    {
                        SwapStates();
                    }
                    break;
                }

            case PoliceState.GoingForward:
                {
                    if (nextState == PoliceState.Starting ||
                        nextState == PoliceState.Crashed ||
                        nextState == PoliceState.Stopped)
                    {
                        SwapStates();
                    }
                    break;
                }
            case PoliceState.Starting:
                {
                    if (nextState == PoliceState.Chasing ||
                        nextState == PoliceState.Turning ||
                        nextState == PoliceState.Stopped)
                    {
                        SwapStates();
                    }
                    break;
                }
            case PoliceState.Turning:
                {
                    if (nextState == PoliceState.Chasing ||
                        nextState == PoliceState.Crashed ||
                        nextState == PoliceState.Stopped)
                    {
                        SwapStates();
                    }
                    break;
                }
            case PoliceState.Chasing:
                {
                    if (nextState == PoliceState.GivingUp ||
                        nextState == PoliceState.Crashed ||
                        nextState == PoliceState.Stopped)
                    {
                        SwapStates();
                    }
                    break;
                }
            case PoliceState.Crashed:
                {
                    if (nextState == PoliceState.Off)
                    {
                        
                        SwapStates();
                    }
                    break;
                }
            case PoliceState.Stopped:
                {
                    if (nextState == PoliceState.Off)
                    {
                        SwapStates();
                    }
                    break;
                }
            case PoliceState.GivingUp:
                {
                    if (nextState == PoliceState.Off)
                    {
                        SwapStates();
                    }
                    break;
                }
            default:
                {
                    Debug.Log("Police reached unproper state");
                    break;
                }
        }


        // Entering Starting wakes the car. Reaching Off parks it at x and z 0 and stops its audio,
        // and UpdateState's loop ends once nothing is pending.
        if (currentState == PoliceState.Starting)
        {
            AwakePolice();
        }
        else if (currentState == PoliceState.Off)
        {
            gameObject.transform.position = new Vector3(0, gameObject.transform.position.y, 0);
            audio.Stop();
        }

           
    }
	#endregion

	//puts police car onto the street
	void AwakePolice()
	{
		//turn lights on
        gameObject.GetComponent<PoliceCarController>().TurnLights(true);
		
		audio.clip = policeSiren;
		audio.volume = MusicManager.Instance.SoundVolume;
		audio.loop = true;
		audio.pitch = 1;
		audio.Play();
		
		//start checking for cars
		StartCoroutine(CheckForCars());		

	}

}
