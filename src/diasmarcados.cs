/*
 * Shows a day's number, or a check mark in its place once that day is done.
 */
using UnityEngine;

public class diasmarcados : MonoBehaviour {
    
	public tk2dTextMesh diatext;
	public GameObject marcado;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void marcar(string dia, bool diacumplido)
    {
        if (diacumplido)
        {
            diatext.gameObject.SetActive(false);
            marcado.SetActive(true);
        }
        else
        {
            marcado.SetActive(false);
            diatext.gameObject.SetActive(true);
            diatext.text = dia;
            // Commit rebuilds the tk2d mesh so the new text appears.
            diatext.Commit();
        }
    }
}
