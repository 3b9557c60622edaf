// Stand-in for Unity's lights, sprites and audio (UnityEngine), not Unity's code: sprites and clips
// are named placeholders, and a source plays a clip from its start time for the clip's length.
namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class Light : Component
	{
		public float intensity = 1;
		public Color color = new Color(1, 1, 1);
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		float _startTime = float.MaxValue;

		public bool isPlaying
		{
			get { return clip != null && Time.time >= _startTime && (loop || Time.time < _startTime + clip.length); }
		}

		public void Play()
		{
			PlayDelayed(0);
		}

		public void PlayDelayed(float delay)
		{
			_startTime = Time.time + delay;
		}
	}
}
