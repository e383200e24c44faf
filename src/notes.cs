/*
 * Note viewer that shows one localized note at a time, with left and right buttons. load_notes
 * reads up to nineteen text assets for the current language, then Start reads each note's unlock
 * flag in the same order, so notes_unlocked lines up with notas_list by index. Unlocked notes show
 * their text, and locked ones show a localized hint. Closing clears the pending unlock marker and
 * destroys the viewer.
 */
using UnityEngine;
using System.Collections.Generic;

public class notes : MonoBehaviour {
	
	public GameObject note_obj;
	public tk2dTextMesh note_title;
	public tk2dTextMesh note_text;
	public tk2dTextMesh locked_text;
	public List<string> notas_list;
	public GameObject btn_left;
	public GameObject btn_right;
	private int indice_actual;
	public iTween.EaseType mytipe;
	public List<int> notes_unlocked;
	public GameObject locked;
	public GameObject new_unlocked;
	
	void Start () 
	{
		notes_unlocked = new List<int>();
		// With no pending unlock (0), this starts at -1, which show clamps to the first note.
		indice_actual = DeadHunter.show_note_unlocked-1;
		load_notes();
		
		for(int i=0;i<notas_list.Count;i++)
		{
			notes_unlocked.Add( SaveLoadData.loadInt("note_"+(i+1)+"_win", 0) );
		}
		
		show();
		iTween.RotateAdd(note_obj, iTween.Hash("z", -360, "time",10,"delay",3,"easetype", mytipe, "looptype", iTween.LoopType.loop));
	}
	
	void Update () 
	{	
	
	}
	
	private void next_note()
	{
		indice_actual++;
		show();
	}
	
	private void previous_note()
	{
		indice_actual--;
		show();		
	}
	
	private void show()
	{
		
		if(DeadHunter.show_note_unlocked!=0 && indice_actual==DeadHunter.show_note_unlocked-1)
		{
			new_unlocked.SetActive(true);
		}
		else
		{
			new_unlocked.SetActive(false);
		}
		// The buttons are set before the clamp below, so an out-of-range index still hides the
		// button on that side.
		if(indice_actual<=0)
		{
			btn_left.SetActive(false);
		}
		else
		{
			btn_left.SetActive(true);
		}
		
		if(indice_actual>=notas_list.Count-1)
		{
			btn_right.SetActive(false);
		}
		else
		{
			btn_right.SetActive(true);
		}
		if(indice_actual<=0){indice_actual=0;}
		if(indice_actual>=notas_list.Count){indice_actual=notas_list.Count-1;}
		
		note_title.text = LoadLanguage.gettext("Note")+" "+(indice_actual+1);
		note_title.Commit();
		
		if(notes_unlocked[indice_actual]==1)
		{
			locked.SetActive(false);
			locked_text.gameObject.SetActive(false);
			note_text.gameObject.SetActive(true);
			note_text.text = notas_list[ indice_actual ];	
			note_text.Commit();
		}
		else
		{
			locked_text.gameObject.SetActive(true);
			note_text.gameObject.SetActive(false);
			locked.SetActive(true);
			
			locked_text.text = LoadLanguage.gettext("note_"+(indice_actual+1)+"_locked");
			locked_text.Commit();
		}
		
		if(DeadHunter.ALLOW_LOGGER){ScreenCapture.logger_add_line("NOTA DESBLOQUEADA: "+(indice_actual+1));}
	}
	
	private void load_notes()
	{
		notas_list = new List<string>();
		// Tries note1 to note19; missing assets are skipped, so the list holds only the files
		// found.
		for(int i=1;i<20;i++)
		{
			string filepath = "notes/note"+(i)+"_"+LoadLanguage.language;
			TextAsset txtasset = (TextAsset)Resources.Load(filepath, typeof(TextAsset));
			
			if(txtasset)
			{
				notas_list.Add(txtasset.text);
			}
		}		
	}
	
	private void close()
	{
		DeadHunter.show_note_unlocked = 0;
		DeadHunter.is_ui_window_opened = false;
		Destroy (this.gameObject);
		
	}
}
