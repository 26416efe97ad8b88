/*
 * Runs a bonus wheel. StartRoulette picks one of nine results, sets a target angle and starts
 * Roll, which turns the HUD roller until it reaches the target and then applies the result.
 * KillRoulette lets the wheel finish turning but skips the reward and hides the HUD.
 */
using UnityEngine;
using System.Collections;

public class Roulette : MonoBehaviour {

	public int rollsTotal = 10;
	public int initialSpeed = 20;

	private HUD hud;
	private GameObject roller;

	private float speed;
	private int bonus;
	private float destinationAngle = 0;

	public AudioClip bonusFail;
	public AudioClip bonusStart;

	private bool rouletteKilled;

	void Start()
	{
		hud = MenuController.Instance.HUD;
		roller = MenuController.Instance.HUD.roller;
	}

	public void StartRoulette()
	{
		hud.ShowSlots(true);

		speed = initialSpeed;
		bonus = Random.Range(0, 9);

		// Each result is a 40-degree slot after rollsTotal full turns, so with the defaults and
		// bonus 3 the target is 3600 + 120 = 3720 degrees.
		destinationAngle = rollsTotal * 360 + bonus * 40;

		SoundsManager.Instance.PlaySound(bonusStart);

		roller.transform.rotation = Quaternion.Euler(350, 0, 0);
		StartCoroutine(Roll());

		// Roll waits a frame before it starts and checks the flag only after the wheel stops, so
		// clearing it after the coroutine starts still takes effect.
		rouletteKilled = false;
	}

	public void KillRoulette()
	{
		rouletteKilled = true;

		hud.ShowBonusResult(false);
		hud.ShowSlots(false); // in case we died

	}

	private IEnumerator Roll()
	{
		yield return null;

		while(true)
		{
			roller.transform.Rotate(-speed * Time.deltaTime, 0, 0);
			destinationAngle -= speed * Time.deltaTime;

			// The loop stops within 6 degrees of the target and rotates the roller by the
			// remainder, so it lands exactly on the slot.
			if (Mathf.Abs(destinationAngle) < 6)
			{
				roller.transform.Rotate(-destinationAngle, 0, 0);
				break;
			}

			// Speed decays by 1% per fixed step only during the last turn, and it stops decaying
			// at about 4 degrees per second.
			if (destinationAngle < 360 && speed > 4)
				speed *= 0.99f;

			yield return new WaitForFixedUpdate();
		}

		if (rouletteKilled)
			yield break;

		// Results 1 and 2 are the empty and HP-loss slots, so they play the fail sound.
		if (bonus == 1 || bonus == 2)
			SoundsManager.Instance.PlaySound(bonusFail);
		
		StartCoroutine(HideSlots());

		switch(bonus)
		{
			case 0:
				StartCoroutine(SceneController.Instance.carCtrl.AddCoins(100));
				hud.SetBonusResult("You won 100 coins!");
				break;
			case 1:
				hud.SetBonusResult("Empty!");
				break;
			case 2:
				SceneController.Instance.carCtrl.DropHP();
				hud.SetBonusResult("Boo! 50% HP drop!");
				break;
			case 3:
				DataFile.instance.QuickStarts++;
				hud.SetBonusResult("Fast Start +1");
				break;
			case 4:
				SceneController.Instance.carCtrl.MaxHP();
				hud.SetBonusResult("HP restored!");
				break;
			case 5:
				StartCoroutine(SceneController.Instance.carCtrl.AddCoins(50));
				hud.SetBonusResult("You won 50 coins!");
				break;
			case 6:
				DataFile.instance.SecondChances++;
				hud.SetBonusResult("Second Chance +1");
				break;
			case 7:
				SceneController.Instance.carCtrl.MaxBoost();
				hud.SetBonusResult("Nitro restored!");
				break;
			case 8:
				// If a magnet is already running, a stored magnet is added instead of starting
				// another.
				if (SceneController.Instance.carCtrl.HasMagnet)
				{
					DataFile.Instance.Magnets ++;
					hud.SetBonusResult("Coin Magnet +1");
				}
				else
				{
					SceneController.Instance.carCtrl.StartMagnet();
					hud.SetBonusResult("Coin Magnet!");
				}
				break;
		}
	}

	private IEnumerator HideSlots()
	{
		yield return null;
		hud.ShowBonusResult(true);
		yield return new WaitForSeconds(2.0f);
		hud.ShowSlots(false);
		hud.ShowBonusResult(false);
	}
}
