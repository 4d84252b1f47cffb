/*
 * Rotates through a list of promoted games, showing one icon and opening its link when tapped. The
 * PlayerPrefs key "OtherGames" keeps the current position between sessions.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class GamesData{
	public string name;
	public string link;
	public Sprite icon;
}
public class OtherGames : MonoBehaviour {

	public AudioSource buttonClick;
	/// <summary>
	/// Each tap opens the entry at the saved index and then moves on to the next one.
	/// </summary>
	public GamesData[] otherGamesData;
	void Awake()
	{
		IconActivation();
	}
	public void otherGames()
	{
		buttonClick.Play();
		Application.OpenURL("market://details?id=" + otherGamesData[PlayerPrefs.GetInt("OtherGames")].link);
		updatePlayerPrefs();
	}

	void updatePlayerPrefs()
	{
		// Wraps to 0 after the last entry; with three entries the index goes from 2 to 0.
		if(PlayerPrefs.GetInt("OtherGames") == otherGamesData.Length-1)
			PlayerPrefs.SetInt("OtherGames", 0);
		else
			PlayerPrefs.SetInt("OtherGames", PlayerPrefs.GetInt("OtherGames")+1);

		IconActivation();
	}

	void IconActivation()
	{
		// The first child must have an Image, which shows the current entry's icon.
		transform.GetChild(0).GetComponent<Image>().sprite =  otherGamesData[PlayerPrefs.GetInt("OtherGames")].icon;
	}
}
