using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HUD : MonoBehaviour {

	public delegate void OnFadeCompompletedFunc();

	[SerializeField] private Image image;
	[SerializeField] private Text restartText;
	[SerializeField] private Text health;
	[SerializeField] private GameObject damageVignette;
	[SerializeField] private GameObject crosshair;
	
	void Start () {
		Player.onHealthChanged += OnPlayerHealthChanged;
		
		image.color = new Color(0,0,0,0);
		
		// Fades in from black over half a second on level start.
		StartCoroutine(Fade(image, new Color(0,0,0,1f), new Color(0,0,0,0), .5f, null));
	}

	// Unsubscribe from the event when not needed
	void OnDestroy () {
		Player.onHealthChanged -= OnPlayerHealthChanged;
	}
		
	/// <summary>
	/// Death hides the crosshair. A non-fatal drop shows the damage vignette. Healing shows
	/// neither.
	/// </summary>
	private void OnPlayerHealthChanged (int oldHealth, int newHealth) {
		if(oldHealth > 0 && newHealth <= 0){
			crosshair.SetActive(false);
		}else if(newHealth > 0 && newHealth < oldHealth){
			StartCoroutine(ShowDamageVignette());
		}
		restartText.gameObject.SetActive(newHealth <= 0);

		// Dead: a half-transparent red overlay. Alive: fully clear.
		image.color = newHealth <= 0 ? new Color(1f,0f,0f,0.5f) : new Color(0f,0f,0f,0f);
		
		health.text = newHealth.ToString();
		health.color = newHealth < Player.lowHealth ? Color.red : Color.white;
	}
	
	// Coroutines should be started by the MonoBehaviour you want to end them in case you want to stop/end them eventually
	IEnumerator ShowDamageVignette(){
		// Activate game object and store its raw image
		damageVignette.SetActive(true);
		// The fade is frame-based: from 0.8 in steps of 0.05 it lasts about 16 frames, whatever
		// the frame rate or timeScale.
		RawImage sprite = damageVignette.GetComponent<RawImage>();
		
		// Start our lowering alpha value for the coroutine
		float opacity = 0.8f;
		
		// Loop until opacity is not greater than 0
		while(opacity > 0f){
			// Lower opacity by 0.05 each frame
			opacity -= 0.05f;
			
			// Set the color of our sprite with the lowered alpha
			sprite.color = new Color(1f, 1f, 1f, opacity);
			
			// Wait one frame and repeat
			yield return null;
		}
		
		// We can deactivate our gameObject at this point if needed with this next line
		damageVignette.SetActive(false);
	}

	/// <summary>
	/// Uses unscaled time so it still runs while paused at timeScale 0. It always ends on the
	/// target color, then calls onComplete if one is given. With seconds at 0 it jumps straight to
	/// the target.
	/// </summary>
	public static IEnumerator Fade(Image image, Color from, Color to, float seconds, OnFadeCompompletedFunc onComplete){
		image.color = from;
		
		float beginTime = Time.unscaledTime;
		
		while(Time.unscaledTime - beginTime < seconds){
			// Fraction of time elapsed, 0 to 1. For example, 0.25 s into a 0.5 s fade gives 0.5.
			float lerpValue = (Time.unscaledTime - beginTime) / seconds;
			float red = Mathf.Lerp(from.r, to.r, lerpValue);
			float green = Mathf.Lerp(from.g, to.g, lerpValue);
			float blue = Mathf.Lerp(from.b, to.b, lerpValue);
			float alpha = Mathf.Lerp(from.a, to.a, lerpValue);
			image.color = new Color(red, green, blue, alpha);
			yield return null;
		}
		
		image.color = to;
		if(onComplete != null){
			onComplete();
		}
	}
}
