// Stand-in for the game engine's audio (UnityEngine): nothing is heard; a source plays by moving
// its time along with the frames.
namespace UnityEngine
{
	/// <summary>A blank placeholder clip: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length){
			this.name = name;
			this.length = length;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1, volume = 1, time;
		public bool isPlaying;

		public void Play(){ isPlaying = true; }
		public void Pause(){ isPlaying = false; }
		public void Stop(){ isPlaying = false; time = 0; }

		void Update(){
			if(!isPlaying || clip == null){
				return;
			}
			time += Time.deltaTime * pitch;
			if(time >= clip.length){
				if(loop){
					time -= clip.length;
				}
				else{
					Stop();
				}
			}
		}
	}
}
