/*
 * Fills one leaderboard-style row from its string fields and toggles its selection with the
 * DHFacebook object. update_info must be called after changing those fields or isselected, since
 * select_this_player does not refresh the row itself.
 */
using UnityEngine;







public class fb_player_info : MonoBehaviour
{

    public DHFacebook myfacebook;
	public string ui_id_string;
	public string ui_pos_string;
	public string ui_name_string;
	public string ui_score_string;
	public int situation;
    public string notification_id;

	public tk2dTextMesh ui_pos;
	public tk2dTextMesh ui_name;
	public tk2dTextMesh ui_score;
	public GameObject bubble_received_dog;
	public GameObject bubble_request_dog;
	public GameObject bgbt;

	public bool isselected;
    public GameObject plus;

    // Use this for initialization
    void Start()
    {
    
    }
    

    // Update is called once per frame
    void Update()
    {
	
    }


	public void update_info()
	{
		ui_pos.text=ui_pos_string;
		ui_pos.Commit();
		// The current user's row gets a "YOU" suffix, gradient 0 and no plus button; other rows
		// use gradient 5 and show it.
		if(ui_id_string==FBParameters.userId)
		{
			ui_name.text=ui_name_string+" < "+LoadLanguage.gettext("YOU")+"";
			ui_name.textureGradient=0;
			ui_score.textureGradient=0;
            plus.SetActive(false);

        }
		else
		{
			ui_name.text=ui_name_string;
			ui_name.textureGradient=5;
			ui_score.textureGradient=5;
            plus.SetActive(true);

        }
		ui_name.Commit();
		ui_score.text=ui_score_string;
		ui_score.Commit();


		// Situation 1 shows the request bubble and situation 2 the received one, both hiding the
		// plus. Values other than 0, 1 and 2 leave the bubbles as they were.
		switch(situation)
		{
		case 0:

			bubble_received_dog.SetActive(false);
			bubble_request_dog.SetActive(false);
				break;
		case 1:

			bubble_received_dog.SetActive(false);
			bubble_request_dog.SetActive(true);
            plus.SetActive(false);
            break;
		case 2:
			bubble_received_dog.SetActive(true);
			bubble_request_dog.SetActive(false);
                plus.SetActive(false);
                break;
        }

		// Selection is applied last so gradient 7 overrides the gradients set above.
		if(isselected)
		{
			ui_name.textureGradient=7;
			ui_score.textureGradient=7;
			bgbt.SetActive(true);
		}
		else
		{
			bgbt.SetActive(false);
		}	
		
	}
	
	public void select_this_player()
	{
		if(isselected==false)
		{
			isselected=true;
			myfacebook.selected_player(ui_id_string);
			print("has seleccionado"+ui_name_string);
		}
		else 
		{
			isselected=false;
			myfacebook.de_selected_player();
		}	
	}
	
	
}
