/*
 * Drives one police car from the movement input of a PoliceAI component that it adds in Awake.
 * Once the AI leaves its Off and Starting states, Update turns the AI's input vector into yaw and
 * a position step; a freeze or a missing AI stops that. SpawnPolice and SpawnBehind place the car
 * ahead of or behind the player and start a chase, while GoStart and StopPolice reset or end it.
 * Collisions with traffic, magnetic or police cars cost health and knock the other car away. A
 * wreck also shows a death message and refills the player's boost.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PoliceCarController : MonoBehaviour {

    private PoliceAI pAI;
    private GameObject lights;

	private bool controlsEnabled;
	private Vector3 input;

    public int health;

	private float startY;
    private bool freezed;

    private int crashedCount;
    public int CrashedCount {
        get { return this.crashedCount; }
        set { this.crashedCount = value; }
    }

    public List<AudioClip> deathSounds = new List<AudioClip>();
    public List<AudioClip> radioSounds = new List<AudioClip>();
    public List<string> deathMsg = new List<string>();
    
    private void Awake() {
        // The AI is added here rather than looked up; GoStart replaces it and the spawn methods
        // recreate it after StopPolice clears it.
        this.pAI = (PoliceAI)gameObject.AddComponent("PoliceAI");
        this.lights = this.gameObject.transform.FindChild("police_car_lights").gameObject;

		// The spawn height is half a unit below the PlayerStart marker, so that object must exist
		// when Awake runs.
		this.startY = GameObject.Find("PlayerStart").transform.position.y - 0.5f;
    }

	public void GoStart(){

		gameObject.transform.position = new Vector3(0f, gameObject.transform.position.y, 0f);
		gameObject.rigidbody.isKinematic = true;
		
		if(this.pAI != null){
			Destroy(this.pAI);
			this.pAI = (PoliceAI) gameObject.AddComponent("PoliceAI");
		}
		this.crashedCount = 0;
		this.freezed = false;
		audio.Stop();
	}

    private void Start() {
        if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.Low) {
            Transform lights = this.gameObject.transform.FindChild("LIGHTS");
            if (lights != null && lights.gameObject != null)
            {
                Destroy(lights.gameObject);
                lights.parent = null;
            }
        }
    }

    public void TurnLights(bool turnOn) {
        this.lights.SetActiveRecursively(turnOn);
    }

    public void StopPolice() {
        if (this.pAI != null) {
			this.pAI.SuspectStopped();
            Destroy(this.pAI);
            this.pAI = null;
        }
    }

    /// <summary>
    /// Both true and false make the rigidbody non-kinematic; freezed only stops Update from moving
    /// the car.
    /// </summary>
    public void FreezePolice(bool fr) {
        this.freezed = fr;
        gameObject.rigidbody.isKinematic = false;
    }

    public IEnumerator SpawnBehind() {
        yield return null;

        if (this.pAI == null) {
            this.pAI = (PoliceAI) gameObject.AddComponent("PoliceAI");
        }
		
		// A spawn request is dropped while the AI reports it is in use, so an active chase is not
		// restarted.
		if(this.pAI.InUse()) {yield break;}
		
		this.TurnLights(false);
		

		Vector3 startPos = new Vector3(0,0,0);
        this.health = 100;

		startPos.y = this.startY; // spawn in track
		
		this.TurnLights(false);
		
		// The start lane is two lane spaces from the first lane, and x is 20 units behind the
		// player.
		startPos.z = PlayerController.firstLane + PlayerController.laneSpace * 2;
		startPos.x = SceneController.Instance.playerCtrl.gameObject.transform.position.x - 20f; // behind
		// A 6-unit ray cast rightward from 3 units before the start point checks whether the spot
		// is occupied; if it hits, the start moves 4 units forward.
		if(Physics.Raycast(new Vector3(startPos.x - 3, startPos.y, startPos.z), Vector3.right, 6)){
			startPos.x += 4f;
		}
        gameObject.transform.position = startPos;
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		gameObject.rigidbody.isKinematic = false;
		this.controlsEnabled = false;
        // The chase speed is the lane-3 speed from the cars controller; the second argument is
        // true for a spawn behind and false for one ahead.
        this.pAI.StartChase(SceneController.Instance.carsCtrl.GetLaneSpeed(3), true);

        this.freezed = false;
    }

    public IEnumerator SpawnPolice() {

        if (this.pAI == null) {
            this.pAI = (PoliceAI) gameObject.AddComponent("PoliceAI");
        }

		if(this.pAI.InUse()) {yield break;}
			
		yield return null;
		
		Vector3 startPos = new Vector3(0,0,0);
        this.health = 100;

		startPos.y = this.startY; // spawn in track
		
		this.TurnLights(false);
		
		startPos.z = PlayerController.firstLane + PlayerController.laneSpace * 2;
		// Same placement as SpawnBehind but 60 units ahead of the player; here the in-use check
		// runs before the first frame wait.
		startPos.x = SceneController.Instance.playerCtrl.gameObject.transform.position.x + 60f;
		if(Physics.Raycast(new Vector3(startPos.x - 3, startPos.y, startPos.z), Vector3.right, 6)){
			startPos.x += 4f;
		}
        gameObject.transform.position = startPos;
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		gameObject.rigidbody.isKinematic = false;
		this.controlsEnabled = false;
        this.pAI.StartChase(SceneController.Instance.carsCtrl.GetLaneSpeed(3), false);

        this.freezed = false;
    }

    private void Update() {
        if (this.pAI == null || this.freezed) return;

        this.input = this.pAI.GetInput();
        // Controls switch on once and stay on; only the spawn methods set controlsEnabled back to
        // false.
        if (!this.controlsEnabled && this.pAI.GetState() != PoliceAI.PoliceState.Off && this.pAI.GetState() != PoliceAI.PoliceState.Starting) {
            this.controlsEnabled = true;
        }

		if(controlsEnabled){
	        // The input's z component is both the sideways movement and, negated, the yaw angle in
	        // degrees.
	        gameObject.transform.rotation = Quaternion.Euler(0f, -this.input.z, 0f);

	        // Lerping toward position plus input by deltaTime moves the car input * deltaTime per
	        // frame; at 60 fps an input x of 30 advances 0.5 units.
	        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, gameObject.transform.position + this.input, Time.deltaTime);
		}
    }
	
    private void OnCollisionEnter(Collision other) {
        ContactPoint cp = other.contacts[0];
        if (other.gameObject.layer == (int) LayersController.Layers.Traffic || other.gameObject.layer == (int) LayersController.Layers.Magnetic || other.gameObject.layer == (int)LayersController.Layers.Police){

            // A contact more than half a unit behind the other car's x, with z within 0.6, is a
            // rear-end hit and wrecks this car at once. Every other hit costs 20 health, so five
            // such hits from 100 wreck it.
            if (cp.point.x < other.gameObject.transform.position.x - 0.5f) {
                if (Mathf.Abs(other.gameObject.transform.position.z - gameObject.transform.position.z) < 0.6f) {
                    this.health = 0;

                    this.PerformCollision(cp, other.gameObject);
                } else {
                    this.health -= 20;
                    this.PerformCollision(cp, other.gameObject);
                }
            } else {
                this.health -= 20;
                this.PerformCollision(cp, other.gameObject);
            }
        } else if (other.gameObject.name == "Player" && !SceneController.Instance.playerCtrl.QuickStart && !SceneController.Instance.carCtrl.IsSecondChance) {
            SoundsManager.Instance.SpawnSound(SceneController.Instance.playerCtrl.transform.position, SoundType.accident);
            
			ParticlesController.Instance.SpawnParticle(cp.point + Vector3.up * 1f, ParticleType.Scratch, this.gameObject.transform);
	
			if(this.pAI != null){
				if( !this.pAI.afterAttack ){
					SceneController.Instance.carCtrl.DropHP();
				}
				this.pAI.ResetAggression(false);
			}
        }
    }
	
	public void TunnelLetGo(){
		if(this.pAI != null){
			this.pAI.ResetAggression(true);
		}
	}

    private void PerformCollision(ContactPoint cp, GameObject trafficCar) {
        // The struck car can slide and yaw on the ground plane and is pushed right, plus sideways
        // in proportion to this car's steering input.
        trafficCar.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        SceneController.Instance.carsCtrl.CrashCar(trafficCar);
        trafficCar.rigidbody.isKinematic = false;
        trafficCar.rigidbody.AddForceAtPosition(Vector3.right * 50 + Vector3.forward * 50 * this.input.z, cp.point);

        ParticlesController.Instance.SpawnParticle(cp.point + Vector3.up * 1f, ParticleType.Scratch, this.gameObject.transform);

        if (this.health <= 0) {
            // Boost refill, death message and crash count happen only while the player is alive;
            // the sound, the AI crash call and this car's knockback happen regardless.
            if (!SceneController.Instance.isDead) {
                SceneController.Instance.playerCtrl.RefilBoostInstantly();
                // Stopping by name first restarts the message if a previous one is still showing.
                this.StopCoroutine("DeathMsg");
                this.StartCoroutine("DeathMsg");
				this.crashedCount++;
            }
            SoundsManager.Instance.SpawnSound(base.transform.position, SoundType.accident);
            if (this.pAI != null) {
                this.pAI.Crashed();
            }
            gameObject.rigidbody.isKinematic = false;
            gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            gameObject.rigidbody.AddForceAtPosition(Vector3.right * 50 + Vector3.forward * 50 * this.input.z, cp.point);
        } else {
            SoundsManager.Instance.SpawnSound(base.transform.position, SoundType.clung);
        }

    }

    public IEnumerator DeathMsg() {
        yield return null;

		// A random entry is shown; int Random.Range excludes the upper bound, so each list index
		// can be picked, and deathMsg and deathSounds must not be empty.
		MenuController.Instance.HUD.SetBonusResult( this.deathMsg[ UnityEngine.Random.Range(0, this.deathMsg.Count) ] );
		MenuController.Instance.HUD.ShowBonusResult(true);
		SoundsManager.Instance.PlaySound( this.deathSounds[ UnityEngine.Random.Range(0, this.deathSounds.Count) ] );

        yield return new WaitForSeconds(1f);
		MenuController.Instance.HUD.ShowBonusResult(false);

    }

    public IEnumerator RadioMessage() {
        yield return null;

        // The radio clip is chosen the same way, so radioSounds must not be empty.
        SoundsManager.Instance.PlaySound( this.radioSounds[ UnityEngine.Random.Range(0, this.radioSounds.Count) ] );

    }
}
