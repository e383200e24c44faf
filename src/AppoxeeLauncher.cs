/*
 * Converts each purchase product identifier into a numeric rank through a private switch; the
 * public members take purchase, weapon, mission and Facebook details.
 */
using UnityEngine;

public class AppoxeeLauncher : MonoBehaviour {

	void Start () {
		
	}

	/// <summary>
	/// A store identifier and its test counterpart always share a case and so resolve alike.
	/// Different packs can share a rank: the double pack, gold pack 02, coins pack 02 and editor
	/// pack all give 6.
	/// </summary>
	private int ordennumericopago(string idpago){
		 
		int nIdPago = 0;

		// Identifiers are matched exactly and case-sensitively; a null or unknown id reaches
		// default and returns 0.
		switch(idpago){

		// Ranks run from 1 to 10 and do not follow case order; survival is 1, power is 2 and this
		// starter pack is 3.
		case "com.peltara.zhunter.starterpack01": // PACK INICIO
		case "test.deadhunter.packs.pack01":
			nIdPago = 3;
			break;
			
			
		case "com.peltara.zhunter.doublepack01": // PACK DOBLE
		case "test.deadhunter.packs.pack02":
			nIdPago = 6;
			break;

		case "com.peltara.zhunter.extremepack01": // PACK EXTREMO
		case "test.deadhunter.packs.pack03":
			nIdPago = 9;
			break;

		case "com.peltara.zhunter.survivalpack": // PACK SURVIVAL
		case "test.deadhunter.packs.pack05":
			nIdPago = 1;
			break;

		case "com.peltara.zhunter.powerpack": // PACK POWER
		case "test.deadhunter.packs.pack06":
			nIdPago = 2;
			break;

		case "com.peltara.zhunter.goldpack01": // GOLD PACK 01
		case "test.deadhunter.gold.pack01":
			nIdPago = 5;
			break;



		case "com.peltara.zhunter.goldpack02": // GOLD PACK 02
		case "test.deadhunter.gold.pack02":
			nIdPago = 6;
			break;


		case "com.peltara.zhunter.goldpack03": // GOLD PACK 03
		case "test.deadhunter.gold.pack03":
			nIdPago = 7;
			break;


		case "com.peltara.zhunter.goldpack04": // GOLD PACK 04
		case "test.deadhunter.gold.pack04":
			nIdPago = 8;
			break;


		case "com.peltara.zhunter.goldpack05": // GOLD PACK 05
		case "test.deadhunter.gold.pack05":
			nIdPago = 10;
			break;


		case "com.peltara.zhunter.coinspack01": // MONEY PACK 01
		case "test.deadhunter.coins.pack01":
			nIdPago = 4;
			break;


		case "com.peltara.zhunter.coinspack02": // MONEY PACK 02
		case "test.deadhunter.coins.pack02":
			nIdPago = 6;
			break;

		case "com.peltara.zhunter.coinspack03": // MONEY PACK 03
		case "test.deadhunter.coins.pack03":
			nIdPago = 7;
			break;

		case "com.peltara.zhunter.coinspack04": // MONEY PACK 04
		case "test.deadhunter.coins.pack04":
			nIdPago = 8;
			break;


		case "com.peltara.zhunter.editorpack": // EDITOR PACK
		case "test.deadhunter.packs.pack04":
			nIdPago = 6;
			break;


		default:
			break;


		}

		return nIdPago;
	}



	public void iDMayorPagoIAP(string idpago, string iaptag){

	}


	public void checkWeapons(){

	}

	public void appoxee_purchaseweapon(int idweapon){

	}


	public void lastmissionplayed(string mission, string type, string map, string lastmap_unlocked){

	}

	public void appoxee_facebook(string id, string namefb){
		
	}


	void Update () {
		
	}
	
	void OnEnable()
	{
		
		
	}
	
	void OnDisable()
	{
		
	}



}
