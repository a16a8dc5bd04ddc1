/*
 * Plays each named clip through the one shared AudioSource. Because the clip is set before Play, a
 * new sound replaces the one playing, and the source keeps the last clip.
 */
using UnityEngine;

public class InGameSoundHandling : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip startRunSound;
	public AudioClip flyStartSound;
	public AudioClip hurdleVoice;
	public AudioClip dieSound;

	public void PlayStartRunSound () {
		PlaySound (startRunSound);
	}

	public void PlayFlyStartSound () {
		PlaySound (flyStartSound);
	}

	public void PlayHurdleVoice () {
		PlaySound (hurdleVoice);
	}

	public void PlayDieSound () {
		PlaySound (dieSound);
	}

	void PlaySound (AudioClip clip) {
		audioSource.clip = clip;
		audioSource.Play ();
	}
}
