/*
 * Builds a pool of stripped-down police cars once in Awake and places them along a blockade layout
 * on request. InitializeCars loads one police prefab and removes its chase scripts. It gives the
 * car a disabled box collider and a frozen kinematic rigidbody, then clones it until maxPoliceCars
 * exist under a "Cops" parent. SpawnBlockade loads a random layout, copies each marker's position
 * and yaw onto a pooled car, enables its collider, then destroys the layout. Reset and
 * ResetPoliceCars park every car far away with its collider off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoliceBlockade : MonoBehaviour {

	private GameObject structure;
	
	public int maxBlockadeStructures = 3;
    public int maxPoliceCars = 3;

	private GameObject police;
	private List<GameObject> policeCars;
	
	private Vector3 blockadeOffset = new Vector3(0f, -15.4f, 28f);


    private void Awake()
    {
		policeCars = new List<GameObject>();
		InitializeCars();
	}

	private void InitializeCars(){
		
		police = new GameObject();
		police.name = "Cops";
		
		GameObject policeCar = (GameObject) Instantiate(Resources.Load("Cars/Police"));
		policeCar.transform.position = Vector3.zero;
		policeCar.transform.parent = police.transform;
		policeCar.layer = (int) LayersController.Layers.Police;
		// The chase scripts are removed so these cars stand still as obstacles; Destroy only takes
		// effect at the end of the frame.
		Destroy(policeCar.GetComponent<PoliceAttribute>());
		Destroy(policeCar.GetComponent<PoliceCarController>());
		Destroy(policeCar.GetComponent<PoliceAI>());
		
		BoxCollider col = (BoxCollider) policeCar.AddComponent("BoxCollider");
		col.isTrigger = false;
		col.enabled = false;
		col.size = new Vector3(3.12f, 1f, 1.34f);
		col.center = new Vector3(0.48f, 0.48f, 0f);

		Rigidbody rig = (Rigidbody) policeCar.AddComponent("Rigidbody");
		rig.isKinematic = true;
		rig.useGravity = false;
		rig.transform.parent = police.transform;
        rig.constraints = RigidbodyConstraints.FreezeAll;
        rig.collisionDetectionMode = CollisionDetectionMode.Continuous;
		rig.drag = 0.01f;
        rig.angularDrag = 0.001f;
		rig.mass = 2f;

		policeCars.Add(policeCar);
        for(int i = 1; i < maxPoliceCars; i++) {
			// Since Destroy is deferred, each clone still carries the script components copied
			// from the first car, so they are removed again on every clone.
			policeCars.Add((GameObject) Instantiate(policeCar));
			policeCars[i].transform.position = Vector3.zero;
			policeCars[i].transform.parent = police.transform;
			policeCars[i].collider.enabled = false;
            Destroy(policeCars[i].GetComponent<PoliceAttribute>());
			Destroy(policeCars[i].GetComponent<PoliceCarController>());
			Destroy(policeCars[i].GetComponent<PoliceAI>());
        }
		// The idle pool sits under the Cops parent, 50 units below the origin.
		police.transform.position = new Vector3(0,-50,0);
	}

    private void Start() {
        if (QualityManager.Instance.CurrentQuality == QualityManager.Quality.Low)
        {
            for(int i = 0; i < policeCars.Count; i++) {
                Transform lights = policeCars[i].transform.FindChild("LIGHTS");
                if (lights != null && lights.gameObject != null)
                {
                    Destroy(lights.gameObject);
                    // Detaching removes the lights from the hierarchy at once, while the object
                    // itself is destroyed at frame end.
                    lights.parent = null;
                }
            }
        }
    }
	
	/// <summary>
	/// Coroutine form of Reset that parks one car per fixed-update step instead of all at once, and
	/// leaves the siren audio untouched.
	/// </summary>
	public IEnumerator ResetPoliceCars(){
		yield return null;
		Vector3 resetPos = new Vector3(-10000,-10000,-10000);
        for(int i = 0; i < policeCars.Count; i++) {
			Destroy(policeCars[i].GetComponent<PoliceAI>());
			policeCars[i].rigidbody.isKinematic = true;
			policeCars[i].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			policeCars[i].collider.enabled = false;
			policeCars[i].transform.position = resetPos;
			yield return new WaitForFixedUpdate();
        }
	}
	
	public void Reset(){
		Vector3 resetPos = new Vector3(-10000,-10000,-10000);
        for(int i = 0; i < policeCars.Count; i++) {
			Destroy(policeCars[i].GetComponent<PoliceAI>());
			// Only the first car plays audio; it is the siren started in SpawnBlockade.
			if(i == 0){
				policeCars[i].audio.Stop();
			}
			policeCars[i].rigidbody.isKinematic = true;
			policeCars[i].rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			policeCars[i].collider.enabled = false;
			policeCars[i].transform.position = resetPos;
        }
	}
	
	public IEnumerator SpawnBlockade(int track){
		yield return null;

        // Random.Range with int arguments excludes the upper bound, so with maxBlockadeStructures
        // 3 the id is 1, 2 or 3, loading Police_blockade1 to Police_blockade3.
        int policeId = Mathf.FloorToInt(Random.Range(1, maxBlockadeStructures + 1));

        this.structure = (GameObject)Instantiate(Resources.Load("Features/Police_blockade" + policeId.ToString("0")));

        // The layout sits near the end of the given tile: with track 2, x is tileSize * 3 - 50,
        // then shifted by blockadeOffset.
        this.structure.transform.position = new Vector3(MapTileController.tileSize * (track + 1) - 50, 0f, 0f) + this.blockadeOffset;
		
		yield return new WaitForFixedUpdate();
		
        for(int i = 0; i < this.structure.transform.childCount; i++) {
			// Layout child i takes pooled car i, so a layout's child count must not exceed
			// maxPoliceCars.
			policeCars[i].transform.position = this.structure.transform.GetChild(i).transform.position;
			// Only the yaw is copied, so the cars stay level whatever pitch or roll the marker
			// has.
			policeCars[i].transform.rotation = Quaternion.Euler(0f, this.structure.transform.GetChild(i).transform.rotation.eulerAngles.y, 0f);

            policeCars[i].rigidbody.collider.enabled = true;
			if(i == 0){
				policeCars[i].audio.volume = MusicManager.Instance.SoundVolume;
				policeCars[i].audio.Play();
			}
			
            yield return new WaitForFixedUpdate();
        }

        // The layout only supplies marker positions and is removed once the cars occupy them.
        Destroy(this.structure);
    }
}
