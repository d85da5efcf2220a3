/*
 * The main menu fades in from black, switches between the main, about and level panels, and
 * unlocks levels from a saved progress value. Choosing a level stores its index and fades to
 * black. The scene loads only when HUD.Fade calls back, so the load waits for the fade to finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

	public static readonly string levelSaveKey = "lastLevel3";

	[SerializeField] private GameObject[] levelList;
	[SerializeField] private GameObject mainMenu;
	[SerializeField] private GameObject about;
	[SerializeField] private Image image;
	
	private int selectedLevelIndex;
	
	private void Start () {
		image.gameObject.SetActive(true);
		// HideImage deactivates the overlay once it is fully transparent.
		StartCoroutine(HUD.Fade(image, new Color(0,0,0,1f), new Color(0,0,0,0), .5f, HideImage));
	}
	
	public void ShowMainMenu(){
		about.SetActive(false);
		mainMenu.SetActive(true);
	}
	
	public void ShowLevelList(){
		mainMenu.SetActive(false);
		ShowLevels();
		
		Cursor.visible = true;
		
		AudioSystem.Instance.Play(AudioSystem.Instance.button);
	}
	
	private void Awake(){
		Cursor.visible = true;
	}
	
	private void Update () {
		// Escape from any panel other than the main one loads scene 0. While the main panel is
		// showing, Escape does nothing.
		if(Input.GetKeyUp(KeyCode.Escape) && !mainMenu.activeSelf){
			Application.LoadLevel(0);
		}
	}

	private void ShowLevels () {
		int lastLevel = PlayerPrefs.GetInt(levelSaveKey, 0);
		for (int i=0; i<levelList.Length; i++) {
			// A level button is clickable only if its index is at most the saved value. With a
			// saved 2, buttons 0, 1 and 2 are enabled; with nothing saved, only the first is.
			levelList[i].GetComponent<Button>().interactable = i <= lastLevel;
			levelList[i].SetActive(true);
		}
	}

	public void LoadLevel(int index){
		// The index is stored first because OnFadeComplete reads it when the fade ends.
		selectedLevelIndex = index;
		
		image.gameObject.SetActive(true);
		StartCoroutine(HUD.Fade(image, new Color(0,0,0,0), new Color(0,0,0,1f), .5f, OnFadeComplete));
	}
	
	public void About(){
		AudioSystem.Instance.Play(AudioSystem.Instance.button);
		mainMenu.SetActive(false);
		about.SetActive(true);
	}

	public void Quit(){
		Application.Quit();
	}
	
	
	private void OnFadeComplete(){
		Application.LoadLevel(selectedLevelIndex);
		Cursor.visible = false;
		
		AudioSystem.Instance.Play(AudioSystem.Instance.button);
	}
	
	private void HideImage(){
		image.gameObject.SetActive(false);
	}
}
