// Part of the stand-in for the Unity engine (not the engine): audio state without sound output.
namespace UnityEngine {
	/// <summary>A clip is only a name and a length in seconds.</summary>
	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>A playing source's time advances by deltaTime * pitch each frame; it wraps at clip.length when looping, otherwise it stops there.</summary>
	public class AudioSource : Behaviour {
		AudioClip current_clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public int priority = 128;
		float play_time;
		bool playing, paused;

		public bool isPlaying { get { return playing; } }

		/// <summary>Setting a different clip stops the source, so the next Play starts it from the beginning.</summary>
		public AudioClip clip {
			get { return current_clip; }
			set { if (value != current_clip) Stop(); current_clip = value; }
		}

		public float time {
			get { return play_time; }
			set { play_time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); }
		}

		/// <summary>Resumes a paused source; otherwise starts from the beginning.</summary>
		public void Play() {
			if (!paused) play_time = 0f;
			playing = true;
			paused = false;
		}

		public void Stop() { playing = paused = false; play_time = 0f; }

		public void Pause() {
			if (playing) { playing = false; paused = true; }
		}

		/// <summary>Plays the clip on a new "One shot audio" object that is destroyed when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		internal void Advance(float dt) {
			if (!playing || clip == null) return;
			play_time += dt * pitch;
			if (play_time < clip.length) return;
			if (loop && clip.length > 0f) play_time = Mathf.Repeat(play_time, clip.length);
			else Stop();
		}
	}

	public class AudioLowPassFilter : Behaviour {
		public float cutoffFrequency = 5000f;
		public float lowpassResonaceQ = 1f;
	}
}
