/*
 * Keeps a pool of coin objects created in Awake and lays them out past a track tile from a
 * randomly chosen structure. CreateCoins loads one coin and gives it a disabled trigger sphere
 * with animation off. It then clones that coin until maxCoins exist under a COINS parent.
 * SpawnCoins copies a structure's child positions onto pooled coins one per frame and turns their
 * animation and trigger on. Reset and ResetCoins park every coin far away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackCoinsController : MonoBehaviour {
	
	public GameObject coinStructure;
	
	public int maxCoinStructures = 1;
	public int maxCoins = 30;

	private List<GameObject> coins;
	private GameObject coinsParent;

	private Vector3 resetPos = new Vector3(-10000f, -10000f, -10000f);

	private void Awake(){
		coins = new List<GameObject>();
		this.CreateCoins();
	}
	
	public void CreateCoins(){
		coinsParent = new GameObject();
		coinsParent.name = "COINS";
		
		GameObject coinSpawn = (GameObject) Instantiate(Resources.Load("Features/coin"));
		SphereCollider col = (SphereCollider) coinSpawn.AddComponent("SphereCollider");
		col.radius = 0.4f;
		col.isTrigger = true;
		col.enabled = false;
		coinSpawn.transform.position = Vector3.zero;
		coinSpawn.transform.parent = coinsParent.transform;

		coinSpawn.layer = (int) LayersController.Layers.TrackCoins;
		coinSpawn.isStatic = true;
		coinSpawn.animation.enabled = false;
		
		coins.Add(coinSpawn);
        for(int i = 1; i < maxCoins; i++) {
			coins.Add((GameObject) Instantiate(coinSpawn));
			coins[i].transform.position = Vector3.zero;
			coins[i].transform.parent = coinsParent.transform;
			// Clones copy the collider, but collider and animation are set off on each clone
			// explicitly.
			coins[i].collider.enabled = false;
			coins[i].animation.enabled = false;
        }
		coinsParent.transform.position = new Vector3(0,-50,0);
	}
	
	public IEnumerator ResetCoins(){
		yield return null;

        for(int i = 0; i < coins.Count; i++) {
			coins[i].animation.enabled = false;
			coins[i].collider.enabled = false;
			coins[i].transform.position = resetPos;
			
			// Parking one coin per frame spreads the work over coins.Count frames.
			yield return null;
        }
	}
	
	public void Reset(){
        for(int i = 0; i < coins.Count; i++) {
			coins[i].animation.enabled = false;
			coins[i].collider.enabled = false;
			coins[i].transform.position = resetPos;
        }
	}
	
	public IEnumerator SpawnCoins(int track){
		
		yield return null;
		
		// The '00' format pads to two digits; with maxCoinStructures 1 the only id is 1, loading
		// CoinsStructures/Structure_01.
		int coinID = Mathf.FloorToInt(Random.Range(1, this.maxCoinStructures + 1));
        this.coinStructure = (GameObject)Instantiate(Resources.Load("CoinsStructures/Structure_" + coinID.ToString("00")));
        // Coins go 10 units past the end of the given tile, 0.5 up, plus the map offset; track 0
        // gives x = tileSize + 10.
        this.coinStructure.transform.position = new Vector3(MapTileController.tileSize * (track + 1 ) + 10f, 0.5f, 0f) + MapTileController.mapOffset;
		
		yield return null;
		
        for(int i = 0; i < this.coinStructure.transform.childCount; i++) {
			// Child i uses coin i, so a structure's child count must not exceed maxCoins; coins
			// beyond it stay where they were.
			coins[i].transform.position = this.coinStructure.transform.GetChild(i).transform.position;
			coins[i].animation.enabled = true;
			coins[i].animation.Play();
			coins[i].collider.enabled = true;
			
            yield return null;
        }

        // The structure only supplies marker positions and is removed after the coins take them.
        Destroy(this.coinStructure);
    }
}
