/*
 * Adds five AudioSources in Awake: effects, a randomly chosen looping music track and a looping
 * wind sound. Update then plays, pauses, fades or stops the music according to the global flags,
 * and fades the wind in when the player dies. Sources are reached by index in GetComponents order,
 * so the indices assume the object has no AudioSource beforehand.
 */
using UnityEngine;

[System.Serializable]
public class ManageSoundTracks : MonoBehaviour {

	AudioSource SoundTrack;
	AudioSource SoundFX;
	AudioSource DeadWind;

	public void Awake() {
		gameObject.AddComponent("AudioSource");
		SoundFX = (AudioSource) GetComponents(typeof(AudioSource))[0];
		SoundFX.rolloffMode = AudioRolloffMode.Linear;
		SoundFX.playOnAwake = false;
		SoundFX.volume = GlobalSettings.SFX;
		SoundFX.clip = GlobalSettings.SoundFX[0];

 		gameObject.AddComponent("AudioSource");
		SoundTrack = (AudioSource) GetComponents(typeof(AudioSource))[1];
		SoundTrack.rolloffMode = AudioRolloffMode.Linear;
		SoundTrack.playOnAwake = false;
		SoundTrack.loop = true;
		SoundTrack.volume = GlobalSettings.SFX;
		// Random.Range with ints excludes the upper bound, so one of tracks 0 to 5 is picked.
		SoundTrack.clip = GlobalSettings.SoundsTracks[Random.Range (0, 6)];
		SoundTrack.Play();
		// After Play, the volume moves from the effects level to the music setting.
		SoundTrack.volume = GlobalSettings.Mvolume;

		gameObject.AddComponent("AudioSource");
		// SoundFX is reassigned here and again below; sources 0 and 2 keep their settings, but
		// only index 3 stays in the field.
		SoundFX = (AudioSource) GetComponents(typeof(AudioSource))[2];
		SoundFX.rolloffMode = AudioRolloffMode.Linear;
		SoundFX.playOnAwake = false;
		SoundFX.volume = GlobalSettings.SFX;
		SoundFX.clip = GlobalSettings.SoundFX[1];

		gameObject.AddComponent("AudioSource");
		SoundFX = (AudioSource) GetComponents(typeof(AudioSource))[3];
		SoundFX.rolloffMode = AudioRolloffMode.Linear;
		SoundFX.playOnAwake = false;
		SoundFX.volume = GlobalSettings.SFX;
		SoundFX.clip = GlobalSettings.SoundFX[2];

		
		gameObject.AddComponent("AudioSource");
		DeadWind = (AudioSource) GetComponents(typeof(AudioSource))[4];
		DeadWind.rolloffMode = AudioRolloffMode.Linear;
		DeadWind.playOnAwake = false;
		DeadWind.loop = true;
		DeadWind.volume = 0;
		DeadWind.clip = GlobalSettings.SoundFX[3];
	}
	
	
	// Update is called once per frame
	public void  Update (){
		if(GlobalSettings.Mvolume > 0 && !GlobalSettings.StopSound) {
			if(GlobalSettings.isPaused) SoundTrack.Pause();
			else if(!SoundTrack.isPlaying) SoundTrack.Play();
			if(GlobalSettings.PlayerDead || GlobalSettings.ToGUI || GlobalSettings.ToNext) {
				// Lerping by deltaTime * 2 each frame eases the volume toward 0 instead of cutting
				// it.
				SoundTrack.volume = Mathf.Lerp(SoundTrack.volume,0,Time.deltaTime * 2);
				if(GlobalSettings.PlayerDead) {
					if(!DeadWind.isPlaying) DeadWind.Play();
					DeadWind.volume = Mathf.Lerp(DeadWind.volume,GlobalSettings.SFX,Time.deltaTime * 4);
				}
			}
			else { 
				// Otherwise the music snaps back to its setting, and the wind stops and is reset
				// to silence.
				SoundTrack.volume = GlobalSettings.Mvolume;
				DeadWind.Stop();
				DeadWind.volume = 0;
			}
		}
		else SoundTrack.Stop();
	}
	
}
