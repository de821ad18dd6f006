/*
 * Runs a ten-second round after startGame: the timer counts down into a fill sprite, and each
 * addValueToEarthquake call adds a point while time remains. When time runs out, playAnimations
 * maps the points to a degree, plays a building clip for some degrees and resets.
 */
using UnityEngine;
using System.Collections;

public class MainController : MonoBehaviour {
	public UISprite timerValueSprite;
	public UISprite earthQuakeValueSprite;
	public float timerValue;
	public float earthquakeValue;
	bool isPushing;
	bool startClicked;
	bool isRunning = true;
	public TweenPosition startButton;
	public Animation buildingAnimation;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(startClicked){
			timerValue -= Time.deltaTime; 
			// A timer of 10 fills the sprite fully; with 2.5 seconds left it is a quarter full.
			timerValueSprite.fillAmount = timerValue/10;
			// isRunning keeps the end sequence from starting again on later frames before
			// resetGame clears startClicked.
			if(timerValue<0 && isRunning)
			{
				isRunning = false;
				StartCoroutine(playAnimations());
			}
			else if(isPushing)
			{
				// Once pushing has started, the value drains 5 points per second, so taps must
				// outpace it to build up.
				if(earthquakeValue > 0)
				{
					earthquakeValue-=Time.deltaTime*5;
					earthQuakeValueSprite.fillAmount = earthquakeValue/100;
				}
			}
		}
		else
		{	
			timerValue = 10;
		}
	}
	
	public void addValueToEarthquake()
	{
		if(timerValue > 0)
		{
			isPushing = true;
			earthquakeValue ++;
		}
	}
	
	public void startGame() {
		startClicked = true;
		isRunning = true;
	}
	IEnumerator playAnimations()
	{
		// One degree per 10 points, from 1 below 10 to 10 from 90 up; degrees 5, 8 and 9 play the
		// building's clip of that number.
		if(earthquakeValue>0 && earthquakeValue <10)
		{
			Debug.Log("1 Degree");
		}
		else if(earthquakeValue>=10 && earthquakeValue <20)
		{
			Debug.Log("2 Degree");
		}
		else if(earthquakeValue>=20 && earthquakeValue <30)
		{
			Debug.Log("3 Degree");
		}
		else if(earthquakeValue>=30 && earthquakeValue <40)
		{
			Debug.Log("4 Degree");
		}
		else if(earthquakeValue>=40 && earthquakeValue <50)
		{
			Debug.Log("5 Degree");
			buildingAnimation.Play("five");
		}
		else if(earthquakeValue>=50 && earthquakeValue <60)
		{
			Debug.Log("6 Degree");
		}
		else if(earthquakeValue>=60 && earthquakeValue <70)
		{
			Debug.Log("7 Degree");
		}
		else if(earthquakeValue>=70 && earthquakeValue <80)
		{
			Debug.Log("8 Degree");
			buildingAnimation.Play("eight");
		}
		else if(earthquakeValue>=80 && earthquakeValue <90)
		{
			Debug.Log("9 Degree");
			buildingAnimation.Play("nine");
		}
		else if(earthquakeValue>=90)
		{
			Debug.Log("10 Degree");
		}
		yield return new WaitForSeconds(0.1f);
		resetGame();
	}
	public void resetGame()
	{
		startButton.PlayForward();
		isPushing = false;
		isRunning = false;
		startClicked = false;
		timerValue = 10;
		// The value is not zeroed, only lowered by a small fixed step, so the next round starts
		// near where this one ended.
		earthquakeValue -= Time.fixedDeltaTime*5;				
		earthQuakeValueSprite.fillAmount = earthquakeValue/100;
	}
}
