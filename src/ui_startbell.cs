/*
 * Runs a bell screen that fades in from black. Each Ring shakes the bell and plays a random chime
 * and voice, and the first ring also fades to black and loads the "game" scene, keeping the
 * ambient music alive across the load.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ui_startbell : MonoBehaviour {
	private bool hasRinged = false;

	public GameObject ringer;


	public AudioClip[] bellsounds;
	public AudioClip[] voices;
	public AudioSource mySound;
	public AudioSource myVoiceSound;
	public AudioSource AmbientMusic;


	private Vector3 ringerStartPos;

	public Image fader;

	void Start() {

		if (AmbientMusic != null) {
			DontDestroyOnLoad(AmbientMusic);
		}
		hasRinged = false;

		if (fader != null) {
			fader.color = new Color(0, 0, 0, 1);
			fader.DOFade(0, 1.0F);
		}

		if (ringer != null) {
			ringerStartPos = ringer.transform.localPosition;
		}
	}

	public void Ring() {
		// Killing the running punch and restoring the start position keeps repeated rings from
		// drifting the bell.
		ringer.transform.DOKill(false);
		ringer.transform.localPosition = ringerStartPos;
		ringer.transform.DOPunchPosition(new Vector3(0, 6f, 0), 2f, 5);

		PlayRingSound();

		if (!hasRinged) {
			hasRinged = true;
			fader.DOFade(1.0f, 1.0f).SetDelay(2).OnComplete(LoadGame);
		}
	}

	public void PlayRingSound() {
		mySound.clip = bellsounds[Random.Range(0, bellsounds.Length)];
		myVoiceSound.clip = voices[Random.Range(0, voices.Length)];

		mySound.Play ();
		// A voice already playing is left to finish rather than restarted.
		if (!myVoiceSound.isPlaying) {
			myVoiceSound.PlayDelayed(0.4f);
		}
	}

	void LoadGame() {
		Debug.Log("load game");
		Application.LoadLevel("game");
	}


}
