/*
 * Plays the background music and the heroes' sound effects according to GameManager's settings.
 * Update re-applies the music mute and volume every frame, so a change to key_music or isMS shows
 * on the next frame. Each public Sound method hands one inspector-assigned clip to RunSound.
 * RunSound plays it only when key_sound is 1, on a throwaway GameObject that is destroyed once the
 * clip has had time to finish.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class AudioController : MonoBehaviour
{
	private AudioSource fxSound;

	public AudioSource BGmusic;
	public AudioClip KnightAtk;
	public AudioClip KnightSpecial;
	public AudioClip KnightSkill1;
	public AudioClip KnightSkill2;
	public AudioClip KnightSkill3;
	public AudioClip KnightBlink;
	public AudioClip KnightHurt;

	public AudioClip Voice1K;
	public AudioClip Voice2K;
	public AudioClip Voice3K;
	public AudioClip Voice4K;
	public AudioClip Voice5K;
	public AudioClip Voice6K;

	public AudioClip BowAtk;
	public AudioClip BowSkill1;
	public AudioClip BowSkill2;
	public AudioClip BowSkill3;
	public AudioClip BowBlink;

	public AudioClip TankAtk;
	public AudioClip TankAtk2;
	public AudioClip TankSpecial;
	public AudioClip TankSkill1;
	public AudioClip TankSkill2;
	public AudioClip TankSkill3;
	public AudioClip TankBlink;


	/// <summary>
	/// Index of the next knight voice clip, from 0 to 5.
	/// </summary>
	int soundKnight = 0;

	void Update ()
	{
		// Music is muted when key_music is 0 or isMS is non-zero, and unmuted only for key_music 1
		// with isMS 0; any other key_music value leaves the mute state as it was.
		if (GameManager.key_music == 0 || GameManager.isMS != 0) {
			BGmusic.mute = true;
		} else if (GameManager.key_music == 1 && GameManager.isMS == 0) {
			BGmusic.mute = false;
		}

		// The volume follows key_music, so 1 plays at full volume and 0 is silent even if mute
		// were off.
		BGmusic.volume = GameManager.key_music;
	}

	void SetBGMusic ()
	{
		if(GameManager.key_music == 0){
			BGmusic.mute = true;
		}else {
			BGmusic.mute = false;
		}
	}

	public void SoundVoiceKnight ()
	{
		switch (soundKnight) {
		case 0:
			RunSound (Voice1K);
			break;
		case 1:
			RunSound (Voice2K);
			break;
		case 2:
			RunSound (Voice3K);
			break;
		case 3:
			RunSound (Voice4K);
			break;
		case 4:
			RunSound (Voice5K);
			break;
		case 5:
			RunSound (Voice6K);
			break;
		} 
		// Steps through the six voice clips in turn: after Voice6K at index 5 the index wraps to
		// 0, so calls play 1K, 2K, up to 6K, then 1K again.
		soundKnight++;
		if (soundKnight > 5) {
			soundKnight = 0;
		}
	}

	public void SoundKnightHurt ()
	{
		RunSound (KnightHurt);
	}

	public void SoundKnightAtk ()
	{
		RunSound (KnightAtk);
	}

	public void SoundKnightSkill1 ()
	{
		RunSound (KnightSkill1);
	}

	public void SoundKnightSkill2 ()
	{
		RunSound (KnightSkill2);
	}

	public void SoundKnightSkill3 ()
	{
		RunSound (KnightSkill3);
	}

	public void SoundKnightBlink ()
	{
		RunSound (KnightBlink);
	}

	public void SoundKnightSpecialAtk ()
	{
		RunSound (KnightSpecial);
	}

	public void SoundBowAtk ()
	{
		RunSound (BowAtk);
	}

	public void SoundBowSkill1 ()
	{
		RunSound (BowSkill1);
	}

	public void SoundBowSkill2 ()
	{
		RunSound (BowSkill2);
	}

	public void SoundBowSkill3 ()
	{
		RunSound (BowSkill3);
	}

	public void SoundBowBlink ()
	{
		RunSound (BowBlink);
	}

	public void SoundTankAtk ()
	{
		RunSound (TankAtk);
	}

	public void SoundTankSkill1 ()
	{
		RunSound (TankSkill1);
	}

	public void SoundTankSkill2 ()
	{
		RunSound (TankSkill2);
	}

	public void SoundTankSkill3 ()
	{
		RunSound (TankSkill3);
	}

	public void SoundTankBlink ()
	{
		RunSound (TankBlink);
	}

	private void RunSound (AudioClip _clip)
	{
		if (GameManager.key_sound == 1) {
			StartCoroutine (PlaySound (_clip));
		}
	}

	private IEnumerator PlaySound (AudioClip clip)
	{
		// Each sound gets its own GameObject and AudioSource, so several clips can overlap; a null
		// clip throws here at clip.name.
		GameObject go = new GameObject ("Audio: " + clip.name);

		AudioSource source = go.AddComponent<AudioSource> ();

		source.clip = clip;

		go.GetComponent<AudioSource> ().PlayOneShot (clip);

		// Waiting for the clip's length before destroying the object keeps the source alive until
		// playback ends.
		yield return new WaitForSeconds (clip.length);

		Destroy (go);
	}
}
