/*
 * Adds one to a shared static count of seconds played every second, surviving scene loads; on app
 * pause it adds the count to the saved timeplayed total and resets it, and on resume restarts the
 * count.
 */
using UnityEngine;

public class ContadorSegundos : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad(this);
		InvokeRepeating("contador",1f,1f);	
	}
	
	void OnDisable(){
		Debug.Log("CONTADOR DE SEGUNDOS DISABLE");
		CancelInvoke("contador");
	}
	
	void OnEnable(){
		Debug.Log("CONTADOR DE SEGUNDOS ENABLE");
	}
	
	void Update () {
		
	}

	void contador () {
		DeadHunter.contadorsegundosjugados ++;
	}
	
	void OnApplicationPause(bool pauseStatus){
		// With nopausestatus set, pausing and resuming are ignored entirely.
		if(DeadHunter.nopausestatus == true){
			return;
		}
		if(pauseStatus == true){
			int tiempo_anterior = PlayerPrefs.GetInt("timeplayed",0);
			int tiempo_actual = tiempo_anterior + DeadHunter.contadorsegundosjugados;
			DeadHunter.contadorsegundosjugados = 0;
			PlayerPrefs.SetInt("timeplayed",tiempo_actual);
			Debug.Log("tiempo de juego iniital:"+tiempo_anterior+"       tiempo de juego final:"+tiempo_actual);
			CancelInvoke("contador");
		}else{
			Debug.Log("TIEMPO SE REANUDA");
			CancelInvoke("contador");
			InvokeRepeating("contador",1f,1f);	
		}
		
		
	}
}
