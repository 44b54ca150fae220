// Stand-in for Unity's engine (UnityEngine): AudioClip and AudioSource (plays for the clip's length of scaled time).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] float m_length;
		public float length => m_length;
		public AudioClip(string name, float length) { this.name = name; m_length = length; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_clip;
		[SerializeField] float m_volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		double started;

		public AudioClip clip { get => m_clip; set => m_clip = value; }
		public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
		public bool isPlaying => playing && m_clip != null && (loop || World.time < started + m_clip.length);

		/// <summary>
		/// No sound is produced, unlike Unity; Play only records the start time that isPlaying
		/// checks.
		/// </summary>
		public void Play()
		{
			if (m_clip == null || !on) return;
			playing = true;
			started = World.time;
		}
		public void Stop() => playing = false;
		internal override void Switch(bool on)
		{
			if (on && playOnAwake) Play();
			if (!on) playing = false;
		}
	}
}
