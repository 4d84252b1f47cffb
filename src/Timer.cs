/*
 * Counts down the shared round timer in GameConstantLocal and shows it as minutes and seconds. It
 * turns the display red and animated for the last ten seconds and raises timesUp once the timer
 * runs out.
 */
using UnityEngine;
using UnityEngine.UI;
public class Timer : MonoBehaviour {
	public Text timeText;
	float timer;
	/// <summary>
	/// Keeps timesUp from being set more than once after the time runs out.
	/// </summary>
	bool GoChecker;
	// Use this for initialization
	void Start () {
		GoChecker =  true;
		timeText.GetComponent<Animator>().enabled = false;
		timeText.color = Color.white;
	}
	
	// Update is called once per frame
	void Update () {
		if(!GameConstantLocal.isEnd)
		{
			GameConstantLocal.timer-=Time.deltaTime;
			if(GameConstantLocal.timer > 0)
			{
				// At 10 seconds or less, the text turns red and its Animator starts.
				if(GameConstantLocal.timer <= 10)
				{
					timeText.GetComponent<Animator>().enabled = true;
					timeText.color = Color.red;
				}
				// Example: 75.4 seconds shows as "01:15".
				timeText.text = Mathf.Floor(GameConstantLocal.timer / 60).ToString("00")+":"+Mathf.Floor(GameConstantLocal.timer % 60).ToString("00");
			}
			else if(GameConstantLocal.timer <= 0 && GoChecker)
			{
				GoChecker = false;
				Debug.Log("Times Up");
				GameConstantLocal.timesUp = true;
			}
		}
		else
		{
			// When the round has ended the countdown stops and the text animation is switched off.
			timeText.GetComponent<Animator>().enabled = false;
		}
	}
}
