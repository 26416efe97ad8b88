/*
 * Manages three challenge slots and animates their replacement. Finished slots, whose indices are
 * in ChallengesManager.OldChallenges, drop off the screen with a staggered delay. The surviving
 * slots slide up into the lowest free positions, and fresh challenges slide in from alternating
 * sides, each followed by a damped shake of the main panel. These phases run as parallel
 * coroutines, and the shared flag dropingChallenges gates each one. The coroutine flagged as last
 * clears the flag, and SwitchChallanges polls it before starting the next phase. Slots marked in
 * newList get a pulsing marker, which PulseNew keeps animating until no marked slot holds a real
 * challenge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengesPanel : PanelController {

	public UIAnchor mainPanel;
	private AudioClip slideIn;
	private AudioClip moveUp;
	private AudioClip dropDown;
	
	public float timeToMoveUp = 0.2f;
	public float timeToSlide = 1f;
	public float shakeFrequency = 10f;
	public float shakeTime = 1f;
	public float shakeAmplitude = 1f;
	public float pulseFrequency = 5f;
	public float pulseDownScale = 0.2f;
	
	public UISlicedSprite[] challengeIcon = new UISlicedSprite[3];
	public UILabel[] challengeDescription = new UILabel[3];
	public UILabel[] challengePrize = new UILabel[3];
	public GameObject[] challengePanel = new GameObject[3];
	public UISlicedSprite[] newSprites = new UISlicedSprite[3];
	
	/// <summary>
	/// This flag is set true while an animation phase runs. Only the coroutine started with last
	/// set to true clears it, so each phase must hand true to exactly one of its coroutines.
	/// </summary>
	private bool dropingChallenges = true;
	
	/// <summary>
	/// These are the home positions of the three panels, captured in Start. Every animation returns
	/// panels to these positions.
	/// </summary>
	private Vector3[] panelPositions = new Vector3[3];
	/// <summary>
	/// This flips on each slide-in, so consecutive new challenges enter from opposite sides.
	/// PerformShake also reads it to pick the shake direction.
	/// </summary>
	private bool slideLeft = true;
	private Vector3 baseNewScale = Vector3.zero;
	
	private bool[] newList = new bool[3];
	
	public void DisableNew() {
		for (int i=0; i<3; i++) {
			newList[i] = false;
		}
	}
	public void AllNew() {
		for (int i=0; i<3; i++) {
			newList[i] = true;
		}
	}
	
	public override void Show() {
		base.Show();		
		StartCoroutine("PulseNew");
	}
	public override void Hide() {
		base.Hide();
		StopCoroutine("PulseNew");
	}
	private IEnumerator PulseNew() {
		yield return null;
		bool anyVisible = false;
		float sinValue = 0f;
		while (true) {
			anyVisible = false;
			for (int i=0; i<3; i++) {
				// The added scale runs from 0 to 2 × pulseDownScale. With the defaults, frequency
				// 5 and scale 0.2, each marker grows by up to 0.4 on x and y about 0.8 times a
				// second.
				sinValue = (1+Mathf.Sin(Time.time * pulseFrequency))*pulseDownScale;
				// A prize of "0" is the placeholder SetChallenges writes for empty slots, so those
				// slots never pulse.
				if (newList[i] && challengePrize[i].text != "0") {
					if (!newSprites[i].gameObject.active) {
						newSprites[i].gameObject.SetActiveRecursively(true);
					}
					anyVisible = true;
					newSprites[i].gameObject.transform.localScale = new Vector3(baseNewScale.x + sinValue, 
						                                                        baseNewScale.y + sinValue, 
						                                                        baseNewScale.z);
				} else {
					if (newSprites[i].gameObject.active) {
						newSprites[i].gameObject.SetActiveRecursively(false);
					}
				}
			}
			// The coroutine ends once no marker is shown. It must be restarted, as
			// SwitchChallanges does, when new slots are marked.
			if (!anyVisible)
				break;
			yield return null;
		}
	}
	
	void Awake() {
		dropDown = Resources.Load("Sounds/Challenges/challenge_DropDown") as AudioClip;
		slideIn = Resources.Load("Sounds/Challenges/challenge_SlideIn") as AudioClip;
		moveUp = Resources.Load("Sounds/Challenges/challenge_MoveUp") as AudioClip;
		
	}
	void Start() {
		for (int i=0; i<3; i++) {
			panelPositions[i] = challengePanel[i].transform.position;
			
		}
		// The first marker's scale serves as the base for all three markers.
		baseNewScale = newSprites[0].gameObject.transform.localScale;
	}
	public void SetChallenges(List<IChallenge> challenges) {
		for (int i=0; i<3; i++) {
			// Slots beyond the list get a placeholder with a prize of "0", so fewer than three
			// challenges is allowed. Entries past the third are ignored.
			if (i >= challenges.Count) {
				challengeIcon[i].spriteName = "Challenge_tabel1";
				challengePrize[i].text = "0";
				challengeDescription[i].text = "No new challenges to display";
			} else {
				challengeIcon[i].spriteName = challenges[i].SpriteName;
				challengePrize[i].text = challenges[i].AwardCoins.ToString();
				challengeDescription[i].text = challenges[i].GetTaskNote();
			}
		}
	}
	
	public void HideAllNew() {
		for (int i=0; i<newSprites.Length; i++) {
			if (newSprites[i] != null) {
				newSprites[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	public void ShowNew(int index) {
		if (index < newSprites.Length && newSprites[index] != null) {
			newSprites[index].gameObject.SetActiveRecursively(true);
		}
	}
	private void ShowNew() {
		for (int i=0; i<newSprites.Length; i++) {
			if (newSprites[i] != null) {
				newSprites[i].gameObject.SetActiveRecursively(newList[i]);
			}
		}
	}
	
	/// <summary>
	/// There are three outcomes. If any challenge was replaced, the animated swap runs. If none was
	/// replaced and showTryAgain is set, the slots are refreshed and play continues at once.
	/// Otherwise the main menu opens.
	/// </summary>
	public void PerformUpdate(bool showTryAgain) {
		MenuController.Instance.challengeCompleted.Hide();
		Debug.Log("old challenges: " + ChallengesManager.Instance.OldChallenges.Count);
		if (ChallengesManager.Instance.OldChallenges.Count > 0) {
			gameObject.SetActiveRecursively(true);
			HideAllNew();
			StartCoroutine(SwitchChallanges(showTryAgain));
		} else if (showTryAgain) {
			SetChallenges(ChallengesManager.Instance.activeChallanges);
			gameObject.SetActiveRecursively(true);
			HideAllNew();
			SceneController.Instance.ContinueAfterChallangesUpdate();
		} else if (!showTryAgain) {
			MenuController.Instance.mainMenu.Show();
		}
		// either way, show new challenge markers
		ShowNew(); 
		// Reset challenge panels
		for (int i=0; i<3; i++) {
			challengePanel[i].transform.position = panelPositions[i];
		}

	}
	
	private IEnumerator SwitchChallanges(bool showTryAgain) {
		yield return null;
		// These are the indices 0 to 2 that survive, in ascending order. The move-up step depends
		// on that order.
		List<int> currentChallanges = new List<int>();
		for (int i=0; i<3; i++) {
			if (!ChallengesManager.Instance.OldChallenges.Contains(i)) {
				currentChallanges.Add(i);
			}
		}
		
		// Check which challanges need to be disposed
		int dropCount = 0;
		dropingChallenges = true;
		for (int i=2; i>=0; i--) {
			// If challenge should be removed -> drop it
			if (!currentChallanges.Contains(i)) {
				dropCount++;
				// The drop that is started last gets last set to true. For example, if
				// OldChallenges is {0, 2}, survivors are [1], slot 2 is dropped with dropCount 1
				// against a target of 2, and slot 0 is dropped with dropCount 2, which is last.
				StartCoroutine(DropChallenge(i, dropCount == 3 - currentChallanges.Count));
			}
			// The 0.2 s wait happens on every iteration, including slots that are not dropped,
			// which keeps the stagger tied to slot position.
			yield return new WaitForSeconds(0.2f);
		}
		while (dropingChallenges) {
			yield return null;
		}

		// Move up ok challenges
		
		int availableSpot = 0;
		if (currentChallanges.Count >= 0) {
			for (int i=0; i<currentChallanges.Count; i++) {
				// Each survivor moves to the lowest free spot. With survivors [1], slot 1 moves to
				// 0 and is last. With survivors [0, 2], slot 0 stays and slot 2 moves to 1. If
				// nothing needs to move, the flag is already false from the drop phase and the
				// wait below passes at once.
				if (currentChallanges[i] == 0 || currentChallanges[i] == availableSpot) {
					// if current challenge is already at the best possible position...
					availableSpot++;
					
				} else if (currentChallanges[i] > availableSpot) {
					// if current challenge has moved and can go max to position availableSpot
					StartCoroutine(MoveUpChallenge(currentChallanges[i], availableSpot, i == currentChallanges.Count - 1));
					availableSpot++;
				}
			}
		}
		
		while (dropingChallenges) {
			yield return null;
		}
		
		// Get new challenges
		SetChallenges(ChallengesManager.Instance.activeChallanges);
		for (int i=0; i<3; i++) {
			newList[i] = false;
		}
		
		// Start sliding
		for (int i=2; i>=currentChallanges.Count; i--) {
			dropCount--;
			StartCoroutine(SlideInChallenge(i, dropCount == 0));
			if (i == 2) { // Pulse new has to be only executed once
				StopCoroutine("PulseNew");
				StartCoroutine("PulseNew");
			}
		}
		while (dropingChallenges) {
			yield return null;
		}
		
		if (showTryAgain) {
			SceneController.Instance.ContinueAfterChallangesUpdate();
		} else {
			MenuController.Instance.mainMenu.Show();			
		}
		
		// Both lists are cleared only after every phase has finished, so earlier phases can still
		// read OldChallenges.
		ChallengesManager.Instance.OldChallenges.Clear();
		ChallengesManager.Instance.NewChallenges.Clear();
	}
		
    private IEnumerator SlideInChallenge(int id, bool last) {
		dropingChallenges = true;
		yield return null;
		float timer = 0f;
		
		// The panel starts 2 world units to the right or left of its home position, alternating
		// each call.
		Vector3 startPos = panelPositions[id]+ Vector3.right * 2 * (slideLeft?1:-1);
		challengePanel[id].transform.position = startPos;
		slideLeft = !slideLeft;
		// Marking the slot lets the restarted PulseNew pulse its marker.
		newList[id] = true;
		
		if (slideIn != null) {
			SoundsManager.Instance.PlaySound(slideIn);
		}
		while (timer/timeToSlide <= 1f) {
			challengePanel[id].transform.position = Vector3.Lerp(startPos, panelPositions[id], timer/timeToSlide);
			timer += Time.deltaTime;
			yield return null;
		}
		challengePanel[id].transform.position = panelPositions[id];
		
		StartCoroutine(PerformShake(last));
	}
	
	private IEnumerator PerformShake(bool last) {
		yield return null;
		
		float timer = shakeTime;
		// The UIAnchor is disabled so it does not reposition the panel while the shake offsets it.
		mainPanel.enabled = false;
		Vector3 panelPos = mainPanel.transform.position;
		int sign = 1;
		if (!slideLeft)
			sign = -1;
		while (timer > 0f || Mathf.Abs(mainPanel.transform.position.x - panelPos.x) > 0.1f) {
			// The offset is a sine whose amplitude is timer × shakeAmplitude, so it fades as timer
			// runs down. The loop then continues until the panel is within 0.1 of its rest x, and
			// the position is snapped afterwards.
			mainPanel.transform.position = panelPos + Vector3.right * Mathf.Sin((shakeTime - timer) * shakeFrequency) * timer * shakeAmplitude * sign;
			timer -= Time.deltaTime;
			yield return null;
		}
		mainPanel.transform.position = panelPos;
		mainPanel.enabled = true;
		if (last)
			dropingChallenges = false;
	}
		
	private IEnumerator MoveUpChallenge(int idFrom, int idTo, bool last) {
		dropingChallenges = true;
		yield return null;
		float timer = 0f;
		while (timer/timeToMoveUp <= 1f) {
			challengePanel[idFrom].transform.position = Vector3.Lerp(panelPositions[idFrom], panelPositions[idTo], timer/timeToMoveUp);
			timer += Time.deltaTime;
			yield return null;
		}
		if (moveUp != null) {
			SoundsManager.Instance.PlaySound(moveUp);
		}
		// After the swap below, each array index again refers to the widgets at that on-screen
		// slot. Resetting all positions also brings the dropped panel, now stored at idFrom, back
		// from below the screen for the slide-in phase.
		challengePanel[idFrom].transform.position = panelPositions[idTo];
		UISlicedSprite tempIcon = challengeIcon[idTo];
		challengeIcon[idTo] = challengeIcon[idFrom];
		challengeIcon[idFrom] = tempIcon;

		UILabel tempLabel = challengeDescription[idTo];
		challengeDescription[idTo] = challengeDescription[idFrom];
		challengeDescription[idFrom] = tempLabel;

		tempLabel = challengePrize[idTo];
		challengePrize[idTo] = challengePrize[idFrom];
		challengePrize[idFrom] = tempLabel;

		GameObject tempPanel = challengePanel[idTo];
		challengePanel[idTo] = challengePanel[idFrom];
		challengePanel[idFrom] = tempPanel;
		
		tempIcon = newSprites[idTo];
		newSprites[idTo] = newSprites[idFrom];
		newSprites[idFrom] = tempIcon;
		
		for (int i=0; i<3; i++) {
			challengePanel[i].transform.position = panelPositions[i];	
		}
		
		if (last)
			dropingChallenges = false;
	}
	
	private IEnumerator DropChallenge(int id, bool last) {
		yield return null;
		float timer = 0f;
		Vector3 offset = Vector3.zero;
		Vector3 oldPos = challengePanel[id].transform.position;
		if (dropDown != null) {
			SoundsManager.Instance.PlaySound(dropDown);
		}
		// The loop ends when the panel's world y falls to -2 or below.
		while (challengePanel[id].transform.position.y > -2f) {
			challengePanel[id].transform.position = oldPos + offset;
			// For small t, (cos(0.1t) − 1) × 400 is about −2t², which gives a gravity-like fall.
			// After 1 s the offset is about −2.0. The offset is applied on the next frame, so the
			// first frame keeps the panel in place.
			offset.y = (Mathf.Cos(timer*0.1f) -1)*400;
			timer += Time.deltaTime;
			yield return null;
		}
		if (last)
			dropingChallenges = false;
	}
}
