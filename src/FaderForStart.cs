/*
 * Fades a full-screen Image from opaque black to transparent over two real-time seconds on start.
 * A second coroutine forces it transparent after three seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FaderForStart : MonoBehaviour 
{
	private Image faderForStart;
	private Color32 zeroOpacity = new Color32(0,0,0,0), blackColor = new Color32(0,0,0,255);
	// Use this for initialization
	void Start () 
	{
		faderForStart = GetComponent<Image>();

		StartCoroutine(FaderCrossFadeIn(2));
		StartCoroutine(FaderDoubleChecker());
	}
	
	IEnumerator FaderCrossFadeIn (float overTime) 
	{
		float startTime = Time.realtimeSinceStartup;
		faderForStart.color = blackColor;
		
		while (Time.realtimeSinceStartup < (startTime + overTime))
		{
			// The lerp starts from the current color each frame, so the fade speeds up; at one
			// second in, t is 1/2 = 0.5.
			faderForStart.color = Color.Lerp(faderForStart.color, zeroOpacity, (Time.realtimeSinceStartup - startTime) / overTime);
			yield return null;
		}
		
		faderForStart.color = zeroOpacity;
	}

	// to be sure that fader is has gone
	IEnumerator FaderDoubleChecker()
	{
		yield return new WaitForSeconds(3);
		faderForStart.color = zeroOpacity;
	}
}
