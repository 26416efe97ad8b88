/*
 * Keeps a pool of heart pickups created in Awake and lays them out past a track tile from a
 * randomly chosen structure. InitializeHearts loads one heart on the PlayerHP layer with its
 * collider and animation off, then clones it until maxHearts exist under an HP parent. SpawnHearts
 * moves pooled hearts onto a structure's child positions one per frame and turns them on. Reset
 * and ResetHearts park them all far away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackHPController : MonoBehaviour {

	private GameObject structure;
	
	public int maxHPStructures = 4;
	public int maxHearts = 5;

	private List<GameObject> hearts = new List<GameObject>();

	private GameObject heartsParent;

	private Vector3 resetPos = new Vector3(-10000f, -10000f, -10000f);

	private void Awake() {
		this.InitializeHearts();
	}

	private void InitializeHearts(){
		
		heartsParent = new GameObject();
		heartsParent.name = "HP";
		
		GameObject heartSpawn = (GameObject) Instantiate(Resources.Load("Features/Heart_HP"));
		heartSpawn.transform.position = Vector3.zero;
		heartSpawn.transform.parent = heartsParent.transform;
		heartSpawn.layer = (int) LayersController.Layers.PlayerHP;
		// The heart prefab's own collider is used, and it stays off until a spawn.
		heartSpawn.collider.enabled = false;
		heartSpawn.animation.enabled = false;
		
		hearts.Add(heartSpawn);
        for(int i = 1; i < this.maxHearts; i++) {
			hearts.Add((GameObject) Instantiate(heartSpawn));
			hearts[i].transform.position = Vector3.zero;
			hearts[i].transform.parent = heartsParent.transform;
			hearts[i].collider.enabled = false;
			hearts[i].animation.enabled = false;
        }
		heartsParent.transform.position = new Vector3(0,-50,0);
	}
	
	public IEnumerator ResetHearts(){
		yield return null;

        for(int i = 0; i < hearts.Count; i++) {
			hearts[i].collider.enabled = false;
			hearts[i].transform.position = resetPos;
			hearts[i].animation.enabled = false;
			
			// Parking one heart per frame spreads the work over hearts.Count frames.
			yield return null;
        }
	}
	
	public void Reset(){
        for(int i = 0; i < hearts.Count; i++) {
			hearts[i].collider.enabled = false;
			hearts[i].transform.position = resetPos;
			hearts[i].animation.enabled = false;
        }
	}
	
	public IEnumerator SpawnHearts(int track){

		yield return null;
		
		// With maxHPStructures 4 the id is 1 to 4, since the upper bound is excluded; id 3 loads
		// HPStructure/HP_Structure_03.
		int structureID = Mathf.FloorToInt(Random.Range(1, this.maxHPStructures + 1));
        this.structure = (GameObject)Instantiate(Resources.Load("HPStructure/HP_Structure_" + structureID.ToString("00")));
        // Placed like coins, 10 units past the tile end plus the map offset, but 1 unit up.
        this.structure.transform.position = new Vector3(MapTileController.tileSize * (track + 1) + 10f, 1f, 0f) + MapTileController.mapOffset;

		yield return null;
		
        for(int i = 0; i < this.structure.transform.childCount; i++) {
			// Child i uses heart i, so a structure's child count must not exceed maxHearts.
			hearts[i].transform.position = this.structure.transform.GetChild(i).transform.position;
			hearts[i].collider.enabled = true;
			hearts[i].animation.enabled = true;
			hearts[i].animation.Play();

            yield return null;
        }
        // The structure only supplies marker positions and is removed once the hearts take them.
        Destroy(this.structure);
    }
}
