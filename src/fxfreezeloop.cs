/*
 * Pulses a material's _TintColor in the red or the freeze colour every 0.05 seconds, then turns
 * the object off after DeadHunter.tiempo_para_consumibles seconds.
 */
using UnityEngine;


public class fxfreezeloop : MonoBehaviour 
{
    public Material mymaterial;
    float valor;

    Color myfinalcolor;

    public Color myfreezecolor;
    public Color myredcolor;
    

	// Use this for initialization
	void Start () 
    {
    
    }

    void activared()
    {
        // Clears earlier timers so a repeated activation restarts the full duration.
        CancelInvoke();
        InvokeRepeating("updating", 0.05f, 0.05f);
        Invoke("cancelfreeze", DeadHunter.tiempo_para_consumibles);
        myfinalcolor = myredcolor;
    }

    void activafreeze()
    {
        CancelInvoke();
        InvokeRepeating("updating", 0.05f, 0.05f);
        Invoke("cancelfreeze", DeadHunter.tiempo_para_consumibles);
        myfinalcolor = myfreezecolor;

    }

    int factor = 1;
    int signo = 1;

    void updating()
    {
        // Alpha follows |sin(t)|, running from 0 to 1 and back every π seconds while factor is 1.
        valor = Mathf.Abs(Mathf.Sin(Time.time * factor));
        Color micolor = new Color(myfinalcolor.r, myfinalcolor.g, myfinalcolor.b, valor);
        mymaterial.SetColor("_TintColor", micolor);
    }


    

    void cancelfreeze()
    {
        CancelInvoke("updating");
        gameObject.SetActive(false);
    }


	// Update is called once per frame
	void Update () 
    {
    
    }
}
