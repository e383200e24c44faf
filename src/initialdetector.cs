/*
 * Once DeadHunter.status_game becomes 2, hides objecttohide and fades the radar material out, then
 * turns itself off and leaves its parent.
 */
using UnityEngine;

public class initialdetector : MonoBehaviour {
	
    public Material RadarMaterial;
	private bool activar;
	public GameObject objecttohide;
    private int counterRadar = 20;
    

    // Use this for initialization
    void Start()
    {

        if (RadarMaterial)
        {
            RadarMaterial.color = new Color(RadarMaterial.color.r, RadarMaterial.color.g, RadarMaterial.color.b, 255);
        }
    
	}
	
    void Update()
    {
		if(DeadHunter.status_game==2 && !activar)
		{
			// The flag makes the trigger fire once.
			activar=true;

            Invoke("Removing", 0.5f);

            if (objecttohide)
            {
                objecttohide.SetActive(false);
            }
		}
	}

    void Removing()
    {
        if (!RadarMaterial) return;
        if (counterRadar > 0)
        {
            counterRadar--;
            Invoke("Removing", 0.2f);

            // Twenty steps every 0.2 seconds take alpha from 0.95 to 0. The next call, about 4.5
            // seconds after the trigger, disables the object.
            float alphalevel = counterRadar * 0.05f;
            RadarMaterial.color = new Color(RadarMaterial.color.r, RadarMaterial.color.g, RadarMaterial.color.b, alphalevel);
        }
        else
        {
            gameObject.SetActive(false);
            transform.parent = null;
        }
    }

	
}
