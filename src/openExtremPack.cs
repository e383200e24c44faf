/*
 * Opens the in-app purchase window on one pack, reusing the uiIAPurchases object if present,
 * otherwise instantiating it from Resources and naming it so later lookups find it.
 */
using UnityEngine;

public class openExtremPack : MonoBehaviour {
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	private void show_extreme_pack()
	{
		GameObject iap  = GameObject.Find("uiIAPurchases");
		if (!iap) {
			iap = Instantiate(Resources.Load("Prefabs/uiIAPurchases")) as GameObject;
			iap.name = "uiIAPurchases";
		}
		DHStorekit isk = iap.GetComponent<DHStorekit>();
		if (isk) {isk.pre_load_store(3, null);}
		
		if(DeadHunter.ALLOW_LOGGER){ScreenCapture.logger_add_line("HAS PULSADO EL BANNER LATERAL DEL EXTREME PACK DEL MENU PRINCIPAL");}
	}
}
