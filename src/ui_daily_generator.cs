/*
 * Shows the consecutive-days reward window. Unless the newer rewards preference is 1, Start
 * highlights the slot for DeadHunter.dayslogged and marks a window as open until close hides it.
 */
using UnityEngine;

public class ui_daily_generator : MonoBehaviour 
{
	public tk2dSlicedSprite barradiaconsecutivo;
	public GameObject[] rec_verdes;
	public tk2dTextMesh[] textoscap;
	public tk2dTextMesh maintitle;

	// Use this for initialization
	void Start () 
	{
		int activenewRewards = PlayerPrefs.GetInt("newnewRewards", 0);
		if (activenewRewards != 1) 
		{
			updateToDay (DeadHunter.dayslogged);
			DeadHunter.is_ui_window_opened = true;
		}

	}
	
	void Update () 
	{
	
	}

	void updateToDay(int dia)
	{
		maintitle.text = LoadLanguage.gettext ("Dias consecutivos jugados") + ": " + dia;
		maintitle.Commit ();
		

		// Day 1 maps to slot 0 and day 5 or later to slot 4; day 0 or less also uses slot 0.
		int pos = Mathf.Max (0, Mathf.Min (4, dia - 1));
		rec_verdes [pos].SetActive (true);
		textoscap [pos].scale = new Vector3(5f,5f,5f);
		textoscap[pos].textureGradient = 4;
	}

	void close()
	{
		DeadHunter.is_ui_window_opened = false;
		gameObject.SetActive(false);
	}
}
