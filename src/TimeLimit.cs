/*
 * Round timer on a UI Text: shows the remaining time as m:ss each second, then clears the
 * PlayerControl singleton and loads endSceneName.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TimeLimit : MonoBehaviour {

	public int secondsPerRound = 120;
	public string endSceneName;
	
	//components
	Text myText;

    // Use this for initialization
    void Start()
    {
		myText = GetComponent<Text>();
		StartCoroutine(Countdown());
    }

	IEnumerator Countdown()
	{
		int secondsLeft = secondsPerRound;
		// The do-while shows the starting value at least once; 0:00 never appears, and 125 seconds
		// displays as 2:05.
		do{
			int minutes = secondsLeft / 60;
			int seconds = secondsLeft % 60;

			myText.text = minutes + ":" + seconds.ToString("00");

			yield return new WaitForSeconds(1f);
			secondsLeft--;
		} while (secondsLeft > 0);

		Singleton<PlayerControl>.instance = null;
		SceneManager.LoadScene(endSceneName);
	}
}
