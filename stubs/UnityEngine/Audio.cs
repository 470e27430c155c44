// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener (Unity 3.x semantics): they hold their state and sound nothing.
using System;

namespace UnityEngine {

	public class AudioClip : Object {
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, minDistance = 1;
		public bool loop, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		// delay is in samples at 44.1 kHz, as in Unity.
		public void Play(ulong delay = 0) { playing = clip != null; startedAt = Time.time + delay / 44100f; }
		// Playing from time for clip.length / |pitch| of game time (backwards when pitch < 0), or for ever when looping.
		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < (pitch < 0 ? time : clip.length - time) / Math.Abs(pitch)); } }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
		public static bool pause;
		internal static void Reset() { volume = 1; pause = false; }
	}
}
