/*
 * Fills one row of the local mission list from a ServerMaps.mapainfo and forwards clicks to
 * ServerMapsRequest. update_info sets the text, region background, icon, lock, completed mark and
 * tag. select_this_mission and delete_this_mission call back into the request object, the latter
 * only after a second press.
 */
using UnityEngine;


public class localmission_info : MonoBehaviour {
	
	public ServerMapsRequest myserverrequest;

	public ServerMaps.mapainfo mymapainfo;

	public tk2dTextMesh ui_description;
    public tk2dSlicedSprite bg_region;

    public GameObject ui_girl;
    public GameObject ui_helic;
    public GameObject ui_superz;
    public GameObject bgbt;

	
	public bool isselected;

	public GameObject ui_completed;
	public GameObject ui_downloaded;
    public GameObject ui_candado;
    public GameObject ui_sure_delete;
    bool suredelete;

    public tk2dBaseSprite tagBGsprite;
    public tk2dTextMesh tagText;
    public tk2dBaseSprite tagicon;

    /// <summary>
    /// One colour per tag type, indexed by mymapainfo.tagtype, so tag types must lie between 0 and
    /// 4.
    /// </summary>
    Color[] tagColors = { new Color32(244, 81, 0, (byte)144),
                        new Color32(0, 95, 180, (byte)120),
                        new Color32(255, 185, 0, (byte)130),
                        new Color32(108, 255, 88, (byte)117),
                        new Color32(32, 32, 32, (byte)255) };



    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	public void update_info()
	{
		ui_description.text=mymapainfo.description.ToUpper()+"";
		ui_description.Commit();
        
        // The region background sprite is looked up by name, for example "btn_editmissions_2" for
        // region 2.
        string internalregionname = "btn_editmissions_" + mymapainfo.region;
        int id = bg_region.GetSpriteIdByName(internalregionname);
        bg_region.spriteId = id;
		
		
		
		// A helicopter mission shows only the helicopter icon. Otherwise, superzombies above zero
		// choose the super zombie icon over the girl.
		if(mymapainfo.helicopter==0)
		{
			ui_helic.SetActive(false);
            if (mymapainfo.superzombies > 0)
            {
                ui_girl.SetActive(false);
                ui_superz.SetActive(true);
            }
            else
            {
                ui_girl.SetActive(true);
                ui_superz.SetActive(false);
            }
		}
		else
		{
            ui_helic.SetActive(true);
            ui_girl.SetActive(false);
            ui_superz.SetActive(false);
		}
		
		
		if(isselected)
		{
			bgbt.SetActive(true);
		}
		else
		{
			bgbt.SetActive(false);
		}



        if (mymapainfo.istestedOK)
        {
            ui_completed.SetActive(true);
        }
        else
        {
            ui_completed.SetActive(false);
        }


        if (mymapainfo.isdownloaded)
        {

        }

        string editorplus = PlayerPrefs.GetString("editorplus", "A");

        // Region 1, an unlocked region or an "editorplus" value of "Z" makes the map available; in
        // that case, only blocked zombies show the padlock.
        if (SaveLoadData.loadInt("region_unlocked_"+mymapainfo.region,0)==1 || mymapainfo.region==1 || editorplus == "Z") //las maps de la zona 1 estas disponibles por defecto
        {
            if (mymapainfo.hasZombiesBlocked)
            {
                ui_candado.SetActive(true);
            }
            else
            {
                ui_candado.SetActive(false);
            }
        }
        else
        {
            ui_candado.SetActive(true);
        }

        tagBGsprite.color = tagColors[mymapainfo.tagtype];
        // Tag type 4 has a colour but no text case, so its text keeps whatever it held before.
        switch (mymapainfo.tagtype)
        {
            case 0: tagText.text = LoadLanguage.gettext("MY MISSION"); break;
            case 1: tagText.text = mymapainfo.fb_friendname.ToUpper(); break;
            case 2: tagText.text = LoadLanguage.gettext("DOWNLOADED"); break;
            case 3: tagText.text = LoadLanguage.gettext("EXAMPLE"); break;
        }
        tagText.Commit();

        // The tag icon is bright while any tag filter is active and dimmed when tagFiltered is -1.
        if (myserverrequest.tagFiltered != -1)
        {
            tagicon.color = new Color32(255, 255, 255, 255);
        }
        else
        {
            tagicon.color = new Color32(0, 0, 0, 132);
        }
	}
	

	public void select_this_mission()
	{
		myserverrequest.select_local_map(mymapainfo);
        // This method marks only this row and redraws it.
        isselected = true;
        update_info();
	}

    public void delete_this_mission()
    {
        // The first press shows the confirmation and arms suredelete, and cancel_delete disarms
        // it. A second press deletes through the request object.
        if(suredelete)
        {
            CancelInvoke("cancel_delete");
            myserverrequest.delete_local_mission(mymapainfo);
        }
        else
        {
            ui_sure_delete.SetActive(true);
            suredelete = true;
        }

    }

    public void cancel_delete()
    {
        ui_sure_delete.SetActive(false);
        suredelete = false;
    }

    public void pressTag()
    {
        Debug.Log("Press Filter by:" + mymapainfo.tagtype);
        myserverrequest.filterByTag(mymapainfo.tagtype);
    }
	
}
