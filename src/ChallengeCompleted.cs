/*
 * Plays a slide-in banner announcing a completed challenge, showing its coin award, note and
 * sprite. At the same moment it plays a sound and shows a HUD bonus message, then slides the
 * banner out and deactivates it. All movement goes through one TweenPosition. Its duration is
 * briefly set to 0.001 to snap the banner back, and the configured duration is restored before the
 * visible slide.
 */
using UnityEngine;
using System.Collections;

public class ChallengeCompleted : PanelController {

	public GameObject challenge;
	public UILabel challengeDescription;
	public UILabel challengeCoins;
	public UISlicedSprite challengeSprite;
	private TweenPosition tween;
	/// <summary>
	/// This holds the tween's configured duration, captured in Awake. DisplayChallenge needs it
	/// because both it and DisablePanel shrink the duration to near zero.
	/// </summary>
	private float oldDuration;
	
	private AudioClip challengeSound;
	
	void Awake() {
		challengeSound = Resources.Load("Sounds/Bonus/challenge") as AudioClip;
		tween = challenge.GetComponent<TweenPosition>();
		oldDuration = tween.duration;
	}
	
	public void ShowChallengeWin(IChallenge ch) {
		StopCoroutine("DisplayChallenge");
		challengeCoins.text = ch.AwardCoins.ToString();
		challengeDescription.text = ch.GetTaskNote();
		challengeSprite.spriteName = ch.SpriteName;
		// Switching the object off and then on resets it before the coroutine restarts. The
		// coroutine was stopped by name above, so a second win restarts the banner instead of
		// running two overlapping ones.
		gameObject.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(true);
		StartCoroutine("DisplayChallenge");
	}

	public override void Show() {
		visible = true;
		// Disable game object, if tween position attached will inform that position is wrong
		gameObject.SetActiveRecursively(false); 
	}
	public override void Hide() {
		StopCoroutine("DisplayChallenge");
		if (gameObject.active)
			StartCoroutine("DisablePanel");
	}

	public void EnablePanelView(bool enable) {
		for (int i=0; i<challenge.transform.GetChildCount(); i++) {
			challenge.transform.GetChild(i).gameObject.SetActiveRecursively(enable);
		}
	}
	private IEnumerator DisablePanel() {
		yield return null;
		// The duration stays at 0.001 after this, and the next DisplayChallenge run restores
		// oldDuration.
		tween.duration = 0.001f;
		tween.Play(false);
		yield return new WaitForSeconds(0.1f);
		gameObject.SetActiveRecursively(false);
	}

	
    private IEnumerator DisplayChallenge() {
		// The banner is first snapped to its hidden end with a near-instant reverse play. The 0.1
		// s wait lets that finish before the real duration is put back.
		tween.duration = 0.001f;
		tween.Play(false);
		yield return new WaitForSeconds(0.1f);
		tween.duration = oldDuration;
		MenuController.Instance.HUD.SetBonusResult("Challenge Completed!");
		MenuController.Instance.HUD.ShowBonusResult(true);
	
	
		SoundsManager.Instance.PlaySound(challengeSound);
    	tween.Play(true);

    	yield return new WaitForSeconds(3f);    	

		MenuController.Instance.HUD.ShowBonusResult(false);
		tween.Play(false);
		// This waits the full slide-out time before the object is switched off.
		yield return new WaitForSeconds(tween.duration);
    	gameObject.SetActiveRecursively(false);
	}
}
