/*
 * Shows the saved coin total on a text mesh and animates changes to it. Adding or subtracting
 * stores the new total at once (unless level-test mode is on), then a repeating invoke steps the
 * shown number from the old total toward the new one. temp_coins holds the shown value,
 * actual_coins the target and diference_coins the step per tick.
 */
using UnityEngine;

public class moneycontrol : MonoBehaviour 
{
	private tk2dTextMesh money_text;
	private int diference_coins = 0;
	private int temp_coins = 0;
	public int actual_coins = 0;
	private string variabletoload = "money";
	
	void Start () 
	{
		money_text = GetComponent<tk2dTextMesh> ();
		updatecoins ();
	}
	
	void Update () 
	{		
	}
	public void updatecoins()
	{
		actual_coins = SaveLoadData.loadInt(variabletoload,0);
		
		diference_coins = 0;
		money_text.text = actual_coins+"";		
		money_text.Commit ();
	}
	public void sumacoins(int counter)
	{
		sumacoins(counter, true);
	}
	public void sumacoins(int counter,bool guardar)
	{
		Debug.Log ("+++ moneyControl.SumCoins");
		// Reloads the stored total first, so a sum starts from storage rather than from
		// actual_coins.
		actual_coins = SaveLoadData.loadInt(variabletoload,0);
		temp_coins = actual_coins;
		actual_coins = actual_coins+counter;
		if (!DeadHunter.MODE_LEVEL_TEST) {
			SaveLoadData.saveInt (variabletoload, actual_coins,guardar);	
		}
		
		// The step aims for about ten ticks: adding 25 gives ceil(2.5) = 3 per 0.05 s tick, and
		// small amounts still step by at least 1.
		diference_coins = Mathf.Max (1, Mathf.CeilToInt (counter / 10f));
		InvokeRepeating("sumandoCoins",0.05f,0.05f);
	}
	private void sumandoCoins()
	{
		temp_coins = temp_coins+diference_coins;
		if (temp_coins<=actual_coins) {
		money_text.text = temp_coins+"";		
		money_text.Commit ();
		} else {
			money_text.text = actual_coins+"";		
			money_text.Commit ();
			diference_coins = 0;
			CancelInvoke("sumandoCoins");
		}
	}
	
	public void restacoins(int counter)
	{
		restacoins(counter, true);
	}
	
	public void restacoins(int counter,bool guardar)
	{
		temp_coins = actual_coins;
		actual_coins = actual_coins-counter;
		if (!DeadHunter.MODE_LEVEL_TEST) {
			SaveLoadData.saveInt (variabletoload, actual_coins,guardar);	
		}
		
		// Integer division: subtracting 25 gives 0, raised to 1, so small losses count down one
		// coin per 0.02 s tick.
		diference_coins = Mathf.Max (1, counter / 30);
		InvokeRepeating("restandoCoins",0.02f,0.02f);
	}
	private void restandoCoins()
	{
		temp_coins = temp_coins-diference_coins;
		if (temp_coins > actual_coins) {
		money_text.text = temp_coins+"";		
		money_text.Commit ();
		} else {
			money_text.text = actual_coins+"";		
			money_text.Commit ();
			diference_coins = 0;
			CancelInvoke("restandoCoins");
		}
	}
}
