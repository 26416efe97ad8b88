/*
 * Moves a light-probe anchor whenever a road tile trigger is entered. The tile's name is read as a
 * map digit, a separator and a tile digit, and the map selects an x block spaced 10000 apart. The
 * anchor then keeps this object's offset from the tile.
 */
using UnityEngine;

public class LightProbesHelper : MonoBehaviour {

	public GameObject lightProbeAnchor;

	private int tile, map;
	private float offset;

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer != (int) LayersController.Layers.RoadTiles)
			return;

		// For a tile named "3_2", map is 3 and tile is 1, giving x = 20000 + 108.44. Maps other
		// than 1, 3, 4 and 5 use offset 0 and tile 0.
		tile = int.Parse(other.name[2].ToString()) - 1;
		map = int.Parse(other.name[0].ToString());

		offset = 0;
		if (map == 1)
			offset = 10000;
		else
		if (map == 3)
			offset = 20000;
		else
		if (map == 4)
			offset = 30000;
		else
		if (map == 5)
			offset = 40000;
		else
			tile = 0;

		lightProbeAnchor.transform.position = new Vector3(offset + tile * 108.44f, 0, -1000) + (gameObject.transform.position - other.transform.position);
	}
}
