/*
 * Plays one-shot sound effects and one looping background music track inside a Unity component.
 * InitAudio must run before any music call, because InitMusic adds the AudioSource and low-pass
 * filter that every music method uses, and InitVolumeLevels fills the per-effect volume table.
 * Effects play at a world point with the game's y negated, and the pitched variant spawns a
 * temporary GameObject that is destroyed after the clip's length. Music plays
 * music_clips[current_track] on a loop. ContinueMusic, when called repeatedly, detects when a
 * gameplay track wraps around and moves on to the next of the three gameplay tracks. The filter,
 * pitch and volume methods reshape the music while it is fast-forwarded or rewound.
 */
using UnityEngine;

public class UnityAudioLayer : MonoBehaviour {
	/// <summary>
	/// Indexed by effect id, the same index used into sound_effects_volume.
	/// </summary>
	public AudioClip[] sound_effects = new AudioClip[(int)SoundEffect.NUM_SOUNDEFFECTS];
	private float[]    sound_effects_volume = new float[(int)SoundEffect.NUM_SOUNDEFFECTS];
	private AudioSource  music_source;
	private AudioLowPassFilter music_filter;
	private float x_offset = 640;
	private float y_offset = -360;
	private float x_scale  = 1.0f;
	private float y_scale  = 1.0f;

	public float  volume_fx = 1.0f;
	public bool   music_enabled = true;

	private const float SOUND_VOLUME_MODIFIER = 1.0f;
	private const float MUSIC_VOLUME_MODIFIER = 0.9f;

	private const float CAM_CENTER_X = 0;
	private const float CAM_CENTER_Y = -0;
	/// <summary>
	/// Point where PlayCue and pitched cues sound; UpdateCamera stores the game y negated.
	/// </summary>
	public  Vector3     camera_pos = new Vector3 (0,0,0);
	
	/// <summary>
	/// Five tracks, indexed as in the track notes below; music_clips_volume matches them index for
	/// index.
	/// </summary>
	public AudioClip[] music_clips = new AudioClip[5];
	private float[]    music_clips_volume = new float[5];

	public int    current_track= 0;
	public float    current_filter = 0.0f;
	public float    current_filter2 = 0.0f;
	public float  ff_soften = 1.0f;
	public int music_was_playing = 0;
	
	/// <summary>
	/// Offset 0–2 of the current gameplay track, whose index is 2 + gameplay_cycle.
	/// </summary>
	public int gameplay_cycle = 0;
	public bool music_cycle = true;
	/// <summary>
	/// Set once a gameplay track has played past 0.5 s, so that a later time under 0.5 s means the
	/// loop has wrapped.
	/// </summary>
	public bool ready_to_skip = false;
	
	public void InitAudio() {
		InitMusic();
		InitVolumeLevels();
		UpdateCamera (Vector2.zero);
	}
	
	public void UpdateCamera(Vector2 v) {
		camera_pos.x = v.x;
		camera_pos.y = -v.y;
	}
	
	/// <summary>
	/// Per-effect volumes indexed by effect id; the table and the loop cover all
	/// NUM_SOUNDEFFECTS effects.
	/// </summary>
	public void InitVolumeLevels() {
		sound_effects_volume[0] = 0.75f;
		sound_effects_volume[1] = 0.75f;
		sound_effects_volume[2] = 0.6f;
		sound_effects_volume[3] = 0.7f;
		sound_effects_volume[4] = 1.0f;
		sound_effects_volume[5] = 0.55f;
		sound_effects_volume[6] = 0.65f;
		sound_effects_volume[7] = 0.55f;
		sound_effects_volume[8] = 0.45f;
		sound_effects_volume[9] = 0.75f;
		sound_effects_volume[10] = 0.75f;
		sound_effects_volume[11] = 0.65f;
		sound_effects_volume[12] = 0.55f;
		sound_effects_volume[13] = 1.0f;
		sound_effects_volume[14] = 1.0f;
		sound_effects_volume[15] = 1.0f;
		sound_effects_volume[16] = 1.0f;
		sound_effects_volume[17] = 0.95f;
		sound_effects_volume[18] = 0.95f;
		sound_effects_volume[19] = 1.0f;
		// SOUND_VOLUME_MODIFIER is 1.0, so the listed levels stay as they are.
		for(int i = 0; i < (int)SoundEffect.NUM_SOUNDEFFECTS; i++) {
			sound_effects_volume[i] *= SOUND_VOLUME_MODIFIER;
		}
	}
	
	public void PlayCuePos(int effect, Vector2 pos) {
		// y is negated, as in UpdateCamera.
		Vector3 v = new Vector3(pos.x, -pos.y, 0);
		if(effect < (int)SoundEffect.NUM_SOUNDEFFECTS) {
			// Final volume is the table level times volume_fx; for example, effect 2 at volume_fx
			// 1 plays at 0.6, and a volume_fx of 0 silences it.
			AudioSource.PlayClipAtPoint(sound_effects[effect], v, sound_effects_volume[effect] * volume_fx);
		}
	}
	
	public void PlayCue(int effect) {
		if(effect < (int)SoundEffect.NUM_SOUNDEFFECTS) {
			AudioSource.PlayClipAtPoint(sound_effects[effect], camera_pos, sound_effects_volume[effect] * volume_fx);
		}
	}
	
	public void PlayCueVolume(int effect, Vector2 pos, float volume) {
		Vector3 v = new Vector3(pos.x, -pos.y, 0);
		if(effect < (int)SoundEffect.NUM_SOUNDEFFECTS) {
			AudioSource.PlayClipAtPoint(sound_effects[effect], v, sound_effects_volume[effect] * volume * volume_fx);
		}
	}
	
	public void PlayCuePitchedVolume(int effect, float pitch, float volume) {
		GameObject pitched_sound = new GameObject("Pitched Sound effect");
		pitched_sound.transform.position = camera_pos;
		AudioSource source = pitched_sound.AddComponent<AudioSource>();
		source.clip = sound_effects[effect];
		source.volume = sound_effects_volume[effect] * volume * volume_fx;
		source.loop = false;
		// pitch is an offset from normal, so 0.2 gives 1.2 and -0.5 gives 0.5.
		source.pitch = 1.0f + pitch;
		source.Play();
		// The object is removed after the clip's unpitched length.
		Destroy(pitched_sound, sound_effects[effect].length);
	}
	
	/* MUSIC CONTROL */
	
	// NOTES:
	// - Music Track Assignments:
	// 0. Loading Screen
	// 1. Menu Music
	// 2-4. Gameplay Music
	
	// INIT--sets default music volume levels and track
	public void InitMusic() {
		// Attach AudioSources to this GameObject
		music_source = gameObject.AddComponent<AudioSource>();
		music_source.priority = 0;
		music_filter = gameObject.AddComponent<AudioLowPassFilter>();
		
		// Marks the menu track as current without starting playback.
		current_track = 1;

		music_clips_volume[2] = 0.35f;
		music_clips_volume[3] = 0.35f;
		music_clips_volume[4] = 0.35f;
		music_clips_volume[0] = 0.35f;
		music_clips_volume[1] = 0.35f;
		for(int i = 0; i < 5; i++) {
			// Each track ends up at 0.35 × 0.9 = 0.315.
			music_clips_volume[i] *= MUSIC_VOLUME_MODIFIER;
		}
	}
	
	// play music from music_clips[] with current_track index
	public void PlayCurrentTrack() {
		if(music_enabled) {
			if(music_source.isPlaying) {
				music_source.Stop();
			}
			music_source.clip = music_clips[current_track];
			music_source.volume = music_clips_volume[current_track];			
			music_source.loop = true;
			music_was_playing = 10; 
			music_source.Play();
			// A track starting at 0 s is not a loop's wrap, so ContinueMusic must not skip it.
			ready_to_skip = false;
			// Because the argument equals current_filter, this reapplies the stored pitch, cutoff
			// and Q to the new track without stepping them.
			AdjustMusicFilter(current_filter);
			
		}
		else if(music_source.isPlaying) {
			// While music is disabled, any request to play only stops what is playing.
			music_source.Stop();
		}
	}
	
	public void StopMusic() {
		if(music_source.isPlaying) {
			music_source.Stop();
		}
	}
	
	public void AdjustMusicVolume(float volume) {
		// volume scales the track's base level, so 0.45 gives 0.315 × 0.45 ≈ 0.14.
		music_source.volume = music_clips_volume[current_track] * volume;
	}
	
	public void AdjustMusicFilter(float filter) {
		if(filter > 0) Debug.Log(filter.ToString());
		// The target is capped at MUSIC_VOLUME_MODIFIER (0.9).
		filter = Mathf.Clamp(filter, 0,MUSIC_VOLUME_MODIFIER);
		// Each call moves current_filter toward the target by at most 0.1 down or 0.2 up, so
		// repeated calls ease it; from 0 to 0.9 takes five calls (0.2, 0.4, 0.6, 0.8, 0.9).
		if(filter < current_filter) {
			current_filter = Mathf.Max(current_filter - 0.1f, filter);
			current_filter = Mathf.Max(0, current_filter);
		}
		else {
			current_filter = Mathf.Min(current_filter + 0.2f, filter);
		}
		// At 0.9 this gives pitch 0.55, cutoff 400 Hz and Q 2.8; at 0 it gives pitch 1, cutoff
		// 22000 Hz and Q 1.
		music_source.pitch = 1.0f - current_filter * 0.5f;
		music_filter.cutoffFrequency = 22000 - current_filter * 24000;
		music_filter.lowpassResonaceQ = 1.0f + current_filter * 2.0f;
	}
	
	public void PauseMusic() {
		if(music_source != null) {
			music_source.Pause();
		}
	}
	
	public void UnPauseMusic() {
		if(music_source != null) {
			// PlayMusic only records the track while the music is off, so it is loaded now.
			if(music_source.clip != music_clips[current_track]) {
				PlayCurrentTrack();
			}
			else if(!music_source.isPlaying) {
				music_source.Play();
			}
		}
	}
	
	public void FastForwardMusic(float amount) {
		music_source.time += amount;
		// Seeking drops the music to 45 %; each CustomPitch call raises it again by 0.05, up to 1.
		ff_soften = 0.45f;
		AdjustMusicVolume(ff_soften);
	}
	
	public void RewindMusic(float amount) {
		music_source.time -= amount;
		ff_soften = 0.45f;
		AdjustMusicVolume(ff_soften);
	}
	
	public void CustomFilter(float filter) {
		// Maps input 2 to 0 and input 0 to 1, then eases the curve; input 1 gives 0.5, then 0.75,
		// then a cutoff of 6250 Hz.
		filter = (2.0f - filter) * 0.5f;
		filter = 1.0f - (1.0f - filter) * (1.0f - filter);
		music_filter.cutoffFrequency = 22000 - filter * 21000; 
		music_filter.lowpassResonaceQ = 1.0f + filter * 2.0f;
	}
	
	public void CustomPitch(float pitch) {
		// Input 1 keeps normal pitch, 0 halves it and -1 gives 0.
		pitch = 0.5f + pitch*0.5f;
		music_source.pitch = pitch;
		ff_soften = Mathf.Min(ff_soften + 0.05f, 1.0f);
		AdjustMusicVolume(ff_soften);
	}
	
	//get a specific track
	public void PlayMusic(int track) {
		// Asking for the track already current does not restart it.
		if(track != current_track) {
			current_track = track;
			PlayCurrentTrack();
		}
	}
	
	public void ContinueMusic() {
		if(music_enabled) {
			
			// Time under 0.5 s after the track was armed means a gameplay loop has just wrapped.
			if(music_source.time < 0.5f) {
				
				if(ready_to_skip) {
					if(current_track != 0 && current_track !=1) {
						
						if(music_cycle) {
							
							// Cycles through offsets 0, 1, 2, that is tracks 2, 3, 4.
							gameplay_cycle = (gameplay_cycle + 1) % 3;
							PlayMusic(2 + gameplay_cycle);
						}
						// Cleared even when music_cycle is false, so the track keeps looping and
						// is re-armed after it passes 0.5 s again.
						ready_to_skip = false;
					}
				}
			}
			else
			{
				// Tracks 0 and 1 are never armed, so they loop forever.
				if(current_track != 0 && current_track != 1) {
					ready_to_skip = true;
				}
			}
		}
	}
	
	public void PlayNextGameplayTrack() {
		// Advances regardless of music_cycle.
		gameplay_cycle = (gameplay_cycle + 1) % 3;
		PlayMusic(2 + gameplay_cycle);
	}
	
	public void PlayGameplayTrack() {
		// Resumes the current gameplay track without advancing.
		PlayMusic (2 + gameplay_cycle);
	}}
