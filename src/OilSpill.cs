using UnityEngine;

public class OilSpill : MonoBehaviour
{
	PlayerController playerCtrl;
	
	private void Awake()
	{
    }
	
	// Use this for initialization
	void Start ()
	{
		playerCtrl = SceneController.Instance.playerCtrl;
	}
	
		//used by scene controller to manually spawn the item
	public void SpawnOil ()
	{
		transform.position = new Vector3(playerCtrl.transform.position.x + Random.Range(200,500), -15.4f, PlayerController.firstLane + Random.Range(1, 4) * PlayerController.laneSpace);
	}

    public void ResetOil()
    {
        transform.position = Vector3.zero;
    }
}
