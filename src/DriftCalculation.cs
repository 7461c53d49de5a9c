using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Scores a drift while sideways speed exceeds 2.4 and the car is not reversing: 119 points per
/// second, times a multiplier capped at 10. A crash forfeits the drift; a clean end adds it to the
/// total.
/// </summary>
public class DriftCalculation : MonoBehaviour 
{
	#region Variable Initializations
	//class references
	private Text driftText, driftMultText;
	private Text driftTotalText;
	private VehicleColCheck bodyTrigger;
	
	//essential variables
	private Vector3 prevForward, curForward;
	private bool isDriftFinished, waitForNewDrift, endWithPerfectDrift;
	private float waitTimeForDrift, driftScore, driftScoreTotal;
	private int driftMultCheck, originalDriftTextFontSize,originalDriftTextMultFontSize;
	private int driftMult, driftMultPrev, driftMultLimit = 10;
	private float driftWait = .3f;
	//

	//color variables
	private Color32 whiteZeroOp = new Color32(255,255,255,0),
					whiteFullOp = new Color32(255,255,255,255), 
					yellowFullOp = new Color32(255,255,0,255);
	private Color32 greenColor = new Color32(90, 255,60, 255),
					redColor = new Color32(255, 0, 0, 255),
					orangeColor = new Color32(255,170,0,255);
	//
	#endregion

	public bool IsDriftFinished{
		get{return isDriftFinished;}
		set{isDriftFinished = value;}
	}

	// Use this for initialization
	void Start () 
	{
		isDriftFinished = true; // we assume that we finish our drift.
		waitForNewDrift = true;
		endWithPerfectDrift = true;
		waitTimeForDrift = driftWait;
		driftScore = 0;
		driftScoreTotal = 0;

		driftMultCheck = 1;
		driftMult = 1;
		driftMultPrev = 1;
		
		//initialization for game objects
		driftText = GameObject.FindGameObjectWithTag("DriftText").GetComponent<Text>();
		driftMultText = GameObject.FindGameObjectWithTag("DriftTextMultiplier").GetComponent<Text>();
		bodyTrigger = transform.Find("ColliderMesh/MainBody-Trigger").GetComponent<VehicleColCheck>();
		
		driftTotalText = GameObject.FindGameObjectWithTag("TotalPoint").GetComponent<Text>();

		//variables from game objects
		originalDriftTextFontSize = driftText.fontSize;
		originalDriftTextMultFontSize = driftMultText.fontSize;
	}

	// Update is called once per frame
	void Update () 
	{
		DriftCalculations();
	}

	// our drift calculation
	void DriftCalculations()
	{
		//check for drift
		if(Mathf.Abs(Vector3.Dot(gameObject.transform.right, gameObject.rigidbody.velocity)) > 2.4f && IsGoingForward() && waitForNewDrift)
		{
			// Every sliding frame refills the 0.3 s grace period, so briefly straightening up does
			// not end the drift.
			waitTimeForDrift = driftWait;
			
			//drift wasn't finished, then keep calculating the point
			if(!bodyTrigger.GetCollisionCheck())
			{
				//calculate the score of drift
				driftScore += Time.deltaTime * 119;
				
				//drift multiplier
				if(Mathf.RoundToInt(driftScore / 350) == driftMultCheck && driftMult != driftMultLimit)
				{
					// RoundToInt rounds halves to even, so x2 arrives past 175 points (about 1.5
					// s), x3 at 525, then one step per 350 points, about 2.9 s each.
					driftMultCheck ++;				
					driftMult ++;
				}
				
				//text animation and change it's color
				driftText.text = "+" + string.Format("{0:0,0}", driftScore);
				driftText.color = whiteFullOp;
				
				//drift multiplier text's settings
				if(driftMult > 1)
				{
					//for animation purposes
					if(driftMult != driftMultPrev)
					{
						// Dropping the size to 0 and lerping back below makes each new multiplier
						// pop in.
						driftMultText.fontSize = 0;
						driftMultText.color = yellowFullOp;
						
						driftMultPrev = driftMult;
					}
					
					//render the text
					driftMultText.text = "x" + driftMult;
					driftMultText.fontSize = Mathf.CeilToInt(Mathf.Lerp(driftMultText.fontSize, originalDriftTextMultFontSize, Time.deltaTime * 10));
					
					//if multiplier text hits the limit, change color
					if(driftMult == driftMultLimit)
					{
						driftMultText.color = orangeColor;
					}
				}
				
				//our drift is ongoing
				isDriftFinished = false;
			}
			
			//if collides, then getting the current score
			else
			{
				FinishDriftWithCollision();
			}
		}
		else if(!bodyTrigger.GetCollisionCheck()) //we finish our drift with decreasing time for current drift's last chance
		{
			// This countdown also runs during the 0.76 s lockout after a drift.
			waitTimeForDrift -= Time.deltaTime;

			if(waitTimeForDrift < 0)
			{
				//our last point is adding
				FinishDriftSuccesfully();
			}
		}
		else //if collide, then get current drift score
		{
			FinishDriftWithCollision();
		}
	}

	//if we collide with something, output current drift score
	void FinishDriftWithCollision()
	{
		// The result is shown and the state reset only once; the fade below runs on every call.
		if(!isDriftFinished)
		{
			if(endWithPerfectDrift) //perfect drift depends on collision
				endWithPerfectDrift = false;

			isDriftFinished = true;
			// Shows base times multiplier but never adds it to driftScoreTotal.
			driftText.text = "DRIFT +" + string.Format("{0:0,0}",driftScore * driftMult);
			driftText.color = redColor;
			
			//reset all variables
			driftScore = 0;
			driftMult = 1;
			driftMultCheck = 1;
			driftMultText.text = string.Empty;
			StartCoroutine(WaitForNewDrift());
		}
		
		// Color32.Lerp truncates to whole bytes, so alpha reaches exactly 0 and the text is then
		// cleared.
		if(driftText.color.a != 0)
		{
			driftText.color = Color32.Lerp(driftText.color, whiteZeroOp, Time.deltaTime * .5f);
		}
		else if(driftText.color.a == 0 && !string.IsNullOrEmpty(driftText.text))
		{
			driftText.fontSize = originalDriftTextFontSize;
			driftText.text = string.Empty;
		}
	}

	//to use outside the class
	public void FinishDriftSuccesfully()
	{
		//checker
		if(!isDriftFinished)
		{
			isDriftFinished = true;
			
			//wait for new drift
			StartCoroutine(WaitForNewDrift());
			
			//text settings
			driftText.text = "DRIFT +" + string.Format("{0:0,0}",driftScore * driftMult);
			driftText.color = greenColor;

			//save score for the achievement
			if(driftMult >= 10)
			{
				GooglePlayServices.Instance.UnlockAchievement(Achievement.Master_Drifter);
			}
			else if(driftMult >= 5)
			{
				GooglePlayServices.Instance.UnlockAchievement(Achievement.Advance_Drifter);
			}
			else if(driftMult >= 3)
			{
				GooglePlayServices.Instance.UnlockAchievement(Achievement.Cool_Drifter);
			}
			
			//save the total drift score
			driftScoreTotal += driftScore * driftMult;
			
			// The "0,0" format renders zero as "00", hence the separate branch.
			if(driftScoreTotal != 0)
			{
				driftTotalText.text = "Drift: " + string.Format("{0:0,0}",driftScoreTotal);
			}
			else
			{
				driftTotalText.text = "Drift: 0";
			}

			//reset all variables
			driftScore = 0;
			driftMult = 1;
			driftMultCheck = 1;
			driftMultText.text = string.Empty;
			driftMultText.fontSize = 0;
			driftMultText.color = yellowFullOp;
		}
		
		//turn the text color into anim
		if(driftText.color.a != 0)
		{
			driftText.color = Color32.Lerp(driftText.color, whiteZeroOp, Time.deltaTime * .5f);
		}
		else if(driftText.color.a == 0 && !string.IsNullOrEmpty(driftText.text))
		{
			driftText.fontSize = originalDriftTextFontSize;
			driftText.text = string.Empty;
		}
	}

	#region Helper Functions
	bool IsGoingForward()
	{
		// Compares the movement since the last LateUpdate with the facing stored then; a negative
		// dot means reversing. Standing still counts as forward.
		if(Vector3.Dot(curForward, transform.position - prevForward) < 0)
			return false;
		
		return true;
	}

	IEnumerator WaitForNewDrift()
	{
		waitForNewDrift = false;
		yield return new WaitForSeconds(.76f);
		waitForNewDrift = true;
	}

	//late update is for IsGoingForward() function
	void LateUpdate()
	{
		// LateUpdate runs after Update, so the next Update compares against this frame's position
		// and facing.
		prevForward = transform.position;
		curForward = transform.forward;
	}
	#endregion

	//getters and setters
	public float GetDriftScoreTotal()
	{
		return driftScoreTotal;
	}

	public bool EndWithPerfectDrift{
		get{return endWithPerfectDrift;}
		set{endWithPerfectDrift = value;}
	}
}
