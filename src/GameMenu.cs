/*
 * A pause menu that shows itself with a background, freezes game time and reports its visibility
 * through a static event. Its buttons resume the game, restart the level or load scene 0, and each
 * restores normal time.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {

	public delegate void OnGameMenuVisibilityChanged(bool becameVisible);

	[SerializeField] private GameObject background;

	public static GameMenu Instance {get; private set;}
	public static OnGameMenuVisibilityChanged onGameMenuVisibilityChanged;

	public bool IsVisible(){
		return gameObject.activeSelf;
	}
	
	void Awake(){
		Instance = this;
		// Instance is registered before hiding, so other scripts can call Show while the menu is
		// inactive.
		gameObject.SetActive(false);
		background.SetActive(false);
	}
	
	public void Show(){
		Cursor.visible = true;
		gameObject.SetActive(true);
		background.SetActive(true);
		// A time scale of 0 halts deltaTime-driven motion and Time.time-based timers until a
		// button sets it back to 1.
		Time.timeScale = 0f;
		if(onGameMenuVisibilityChanged != null){
			onGameMenuVisibilityChanged(true);
		}
	}
	
	public void ResumeGame(){
		Time.timeScale = 1f;
		Hide();
		AudioSystem.Instance.Play(AudioSystem.Instance.button);
	}
	
	public void RestartLevel(){
		// Time scale must be reset here, because loading a scene does not restore it.
		Application.LoadLevel(Application.loadedLevel);
		Time.timeScale = 1f;
		Hide();
		AudioSystem.Instance.Play(AudioSystem.Instance.button);
	}
	
	public void GotoMainMenu(){
		Application.LoadLevel(0);
		Time.timeScale = 1f;
		AudioSystem.Instance.Play(AudioSystem.Instance.button);
	}
	
	private void Hide(){
		gameObject.SetActive(false);
		background.SetActive(false);
		if(onGameMenuVisibilityChanged != null){
			onGameMenuVisibilityChanged(false);
		}
		Cursor.visible = false;
	}
}
