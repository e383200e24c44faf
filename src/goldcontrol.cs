/*
 * Shows the stored gold total on a tk2d text and changes it. updatecoins reloads the total. The
 * sumacoins overloads save the new total at once, then count the text up to it in five steps.
 * restacoins subtracts from the cached total and shows the result straight away.
 */
using UnityEngine;
using System.Collections;

public class goldcontrol : MonoBehaviour {

	private tk2dTextMesh money_text;
	
	private int diference_coins;
	private int temp_coins;
	public int actual_coins;

    // Use this for initialization
    void Start () {
		
		money_text=GetComponent<tk2dTextMesh>();
        updatecoins();

    }
	
    void Update () {

    }

    void OnDisable()
    {
        // Stops a running count-up; the text keeps its last shown value until the next update.
        CancelInvoke();
    }

    public void updatecoins()
    {
        actual_coins = SaveLoadData.loadInt("gold", 0);
        diference_coins = 0;

        money_text.text = "" + actual_coins;
        money_text.Commit();
    }

    /// <summary>
    /// funcion que suma monedas a los que disponemos
    /// </summary>
    /// <param name="counter">numero de monedas a sumar</param>
    public void sumacoins(int counter, bool guardar)
    {
		Debug.Log ("+++ GoldControl.SumCoins");

        actual_coins = SaveLoadData.loadInt("gold", 0);
		
		temp_coins=actual_coins;
		actual_coins=actual_coins+counter;

        SaveLoadData.saveInt("gold", actual_coins,guardar);
		
		// Integer division: adding 100 gives steps of 20, while adding less than 5 gives 0, so the
		// text jumps only when finalsuma runs.
		diference_coins=counter/5;

		InvokeRepeating("sumandoCoins",0.05f,0.05f);
        // After one second, finalsuma shows the exact total even if the 0.05-second steps have not
        // reached it.
        Invoke("finalsuma",1f);
	}


    public void sumacoins(int counter, bool guardar,float frequency)
    {
        actual_coins = SaveLoadData.loadInt("gold", 0);

        temp_coins = actual_coins;
        actual_coins = actual_coins + counter;

        SaveLoadData.saveInt("gold", actual_coins, guardar);

        diference_coins = counter / 5;

        InvokeRepeating("sumandoCoins", 0.05f, frequency);
        // With a frequency of 0.1, the steps come every 0.1 seconds, the end comes at 1.5 seconds
        // and the pulse lasts 0.25 seconds each way.
        Invoke("finalsuma", 1f+5f*frequency);
        StartCoroutine(scaleTweenPingPong(2.5f*frequency, 1.5f));
    }
	

	void finalsuma()
	{
		CancelInvoke("sumandoCoins");
		
		diference_coins=0;
		money_text.text=""+actual_coins;
		money_text.Commit();
		
	}
	
	void sumandoCoins()
	{


		
		temp_coins=temp_coins+diference_coins;
		if(temp_coins<=actual_coins) 
		{
			
			money_text.text=""+temp_coins;
			money_text.Commit();
		
		 }else
		 {
		 	finalsuma();
		 }
	}




    /// <summary>
    /// funcion que resta cantidad de monedas
    /// </summary>
    /// <param name="counter"> //si pasamos counter<0 es que sumamos!!!!!!</param>
    public void restacoins(int counter)
    {
        restacoins(counter,true);
    }

    public void restacoins(int counter, bool guardar)
    {
        
        // Uses the in-memory actual_coins rather than reloading, so updatecoins or sumacoins must
        // have run first. A negative counter adds gold.
        temp_coins = actual_coins;
        actual_coins = actual_coins - counter;

        SaveLoadData.saveInt("gold", actual_coins, guardar);

        money_text.text = "" + actual_coins;
        money_text.Commit();
    }
	

    private System.Collections.IEnumerator scaleTweenPingPong(float time, float factor)
    {
        float t = time;
        Vector3 originalscale = money_text.scale * factor;
        Vector3 final = money_text.scale;
        // The text grows to factor times its size over time, then shrinks back, advancing one step
        // per frame.
        while (t > 0f)
        {
            Vector3 value = Vector3.Lerp(final, originalscale, 1 - Mathf.Clamp01(t / time));
            money_text.scale = value;
            t -= Time.deltaTime;
            yield return 0;
        }
        money_text.scale = originalscale;
        t = time;
        while (t >0f)
        {
            Vector3 value = Vector3.Lerp(originalscale, final, 1 - Mathf.Clamp01(t / time));
            money_text.scale = value;
            t -= Time.deltaTime;
            yield return 0;
        }
        money_text.scale = final;
    }
}
