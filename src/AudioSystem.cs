/*
 * Keeps one persistent audio object that plays sound effects through a shared source. Other
 * scripts reach it through Instance and pass one of its public clips to Play.
 */
using UnityEngine;

public class AudioSystem : MonoBehaviour {

	public AudioClip explosion;
	public AudioClip shoot;
	public AudioClip gunShot;
	public AudioClip botTakesDamage;
	public AudioClip playerDeath;
	public AudioClip playerPain;
	public AudioClip playerHeal;
	public AudioClip musicDark;
	public AudioClip musicBasic;
	public AudioClip button;
	public AudioClip levelComplete;
	public AudioClip heartbeats;
	public AudioClip trigger;
	
	[SerializeField] private AudioSource audioSource;
	[SerializeField] private AudioSource audioMusicSource;
	
	private static AudioSystem instance;
	
	public static AudioSystem Instance{
		get{
			// This falls back to searching the scene when Instance is read before any Awake has
			// registered itself.
			if(instance == null){
				instance = FindObjectOfType<AudioSystem>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}
	
	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(this);
		}else if(this != instance){
			Destroy(this.gameObject);
		}
	}
	
	#region methods
	public void Play(AudioClip clip){
		// PlayOneShot lets clips overlap instead of replacing whatever is already playing.
		audioSource.PlayOneShot(clip);
	}
	
	public void Stop(){
		audioSource.Stop();
	}
	#endregion
}
