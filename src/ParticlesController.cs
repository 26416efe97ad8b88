/*
 * Keeps four fixed-size pools of pickup and hit particle effects and reuses them round-robin
 * instead of instantiating effects during play. Initialize must run first: it publishes the
 * singleton and fills each pool from a prefab in Resources. SpawnParticle then replays the next
 * object of the requested pool at a position. Reset moves every pooled object back to the origin
 * and rewinds each pool's cursor to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticlesController{
	
	public static ParticlesController instance;
	
	List<ParticleHelper> coinParticles;
	/// <summary>
	/// Index of the coin effect that the next SpawnParticle call reuses; it wraps to 0 when it
	/// reaches maxCoinParticles. The other cursors work the same way.
	/// </summary>
	int coinInterator = 0;
	/// <summary>
	/// Each pool holds exactly this many objects once Initialize has run, so the count must not
	/// grow afterwards, or indexing by it would run past the list.
	/// </summary>
	public int maxCoinParticles =3;
	
	List<ParticleHelper> heartParticles;
	int heartInterator = 0;
	public int maxHeartParticles =3;
	
	List<ParticleHelper> scratchParticles;
	int scratchInterator = 0;
	public int maxScratchParticles=1;
	
	List<ParticleHelper> closeParticles;
	int closeInterator = 0;
	public int maxCloseParticles = 1;
	
	
	//make singleton accesible
	public static ParticlesController Instance{
		get{
			return instance;
		}
	}

	
	
	//is used to initialize
	public void Initialize(){
		// The static field is set here, not in a constructor, so Instance stays null until
		// Initialize has been called.
		instance = this;
		
		coinParticles = new List<ParticleHelper>();
		scratchParticles = new List<ParticleHelper>();
		closeParticles = new List<ParticleHelper>();
		heartParticles = new List<ParticleHelper>();
		
		CreateParticles();
	}
	
	/// <summary>
	/// Runs as a coroutine: it waits one frame, then parks each effect at the origin. With i % 3 ==
	/// 0 it also pauses 0.1 seconds before the first object and after every third, which spreads
	/// the work over several frames.
	/// </summary>
	public IEnumerator Reset(){
		
		yield return null;
		
		for(int i = 0; i<maxCoinParticles; i++){
			coinParticles[i].transform.position = Vector3.zero;
			if(i % 3 == 0){
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		for(int i = 0; i<maxScratchParticles; i++){
			scratchParticles[i].transform.position = Vector3.zero;
			if(i % 3 == 0){
				yield return new WaitForSeconds(0.1f);
			}
		}
		for(int i = 0; i<maxCloseParticles; i++){
			closeParticles[i].transform.position = Vector3.zero;
			if(i % 3 == 0){
				yield return new WaitForSeconds(0.1f);
			}
		}
		for(int i = 0; i<maxHeartParticles; i++){
			heartParticles[i].transform.position = Vector3.zero;
			if(i % 3 == 0){
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// Cursors are rewound only after all four loops finish, so a spawn during the pauses still
		// uses the old cursor.
		coinInterator = 0;
		scratchInterator = 0;
		closeInterator = 0;
		heartInterator = 0;
	}
	
	//Spawns a particle type at the specified position
	public void SpawnParticle( Vector3 spawnPos, ParticleType type, Transform parent=null){
		switch (type) {
		case ParticleType.Coin:
			coinParticles[coinInterator].StartParticle();
			coinParticles[coinInterator].gameObject.transform.position =  spawnPos;
			if(parent != null)
				coinParticles[coinInterator].transform.parent = parent;
			
			coinInterator++;
			
			if(coinInterator >= maxCoinParticles){
				coinInterator = 0;
			}
			break;
		case ParticleType.Scratch:
			scratchParticles[scratchInterator].StartParticle();
			scratchParticles[scratchInterator].gameObject.transform.position =  spawnPos;
			if(parent != null)
				scratchParticles[scratchInterator].transform.parent = parent;
			
			scratchInterator++;
			
			if(scratchInterator >= maxScratchParticles){
				scratchInterator = 0;
			}
			break;
		case ParticleType.CloseMiss:
			closeParticles[closeInterator].StartParticle();
			closeParticles[closeInterator].gameObject.transform.position =  spawnPos;
			if(parent != null)
				closeParticles[closeInterator].transform.parent = parent;
			
			closeInterator++;
			
			if(closeInterator >= maxCloseParticles){
				closeInterator = 0;
			}
			break;
		
		case ParticleType.Heart:
				heartParticles[heartInterator].StartParticle();
				heartParticles[heartInterator].gameObject.transform.position =  spawnPos;
				if(parent != null)
					heartParticles[heartInterator].transform.parent = parent;
				heartInterator++;
				
				if(heartInterator >= maxHeartParticles){
					heartInterator = 0;
				}
			break;
		}
	}
	
	void CreateParticles(){
		for(int i=0; i<maxCoinParticles; i++){
			GameObject particle = (GameObject)GameObject.Instantiate(Resources.Load("Particles/bonus_particle"));
		    // Components are added by type-name string. The cast assumes a class named
		    // ParticleHelper exists, so AddComponent does not return null.
		    coinParticles.Add( (ParticleHelper) particle.AddComponent("ParticleHelper"));
			// Each pool gets its own duration: 0.5 for coins, 0.3 for scratch, 0.5 for close miss
			// and 1 for hearts.
			coinParticles[i].duration = 0.5f;
		}
		
		
		for(int i=0; i<maxScratchParticles; i++){
			GameObject particle = (GameObject)GameObject.Instantiate(Resources.Load("Particles/scratch_particle"));
			scratchParticles.Add( (ParticleHelper) particle.AddComponent("ParticleHelper"));
			scratchParticles[i].duration = 0.3f;
		}
		
		for(int i=0; i<maxCloseParticles; i++){
			GameObject particle = (GameObject)GameObject.Instantiate(Resources.Load("Particles/close_miss_particle"));
			closeParticles.Add((ParticleHelper) particle.AddComponent("ParticleHelper"));
			closeParticles[i].duration = 0.5f;
		}
		
		for(int i=0; i<maxHeartParticles; i++){
			GameObject particle = (GameObject)GameObject.Instantiate(Resources.Load("Particles/Heart_collect"));
			heartParticles.Add((ParticleHelper) particle.AddComponent("ParticleHelper"));
			heartParticles[i].duration = 1;
		}
	}
	
	
}
