/*
 * Gives other scripts static access to a fading overlay, so they can fire its fade trigger and
 * check its alpha or whether the fade has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fader : MonoBehaviour 
{
	private static Fader instance;
	private Image fader;
	private Animator crossFadeAnim;

	public static Fader Instance {
		get {
			return instance;
		}
	}
	
	void Awake() 
	{ 
		// Each Awake overwrites the instance, so the most recently awakened Fader wins.
		instance = this;
	}

	void OnEnable()
	{
		fader = GetComponent<Image>();
		crossFadeAnim = GetComponent<Animator>();
	}

	public void CrossFadeAnim(){
		crossFadeAnim.SetTrigger("FadingEffect");
	}
	
	public float GetAlpha(){
		return fader.color.a;
	}

	public bool IsAnimationFinished(){
		return crossFadeAnim.GetCurrentAnimatorStateInfo(0).IsName("Finish");
	}
}
