using UnityEngine;

/// <summary>
/// Options panel: shows whether music, sound effects and notifications are on and turns each of
/// them on or off with one tap, saving the prefs that MenuControl.loadConfigParameters reads.
/// </summary>
public class OptionsPanelUI : MonoBehaviour {
	public tk2dTextMesh music_text;
	public tk2dTextMesh soundfx_text;
	public tk2dTextMesh notifications_text;

	// Sent by MenuControl.open_options each time the panel opens.
	void update_ui() {
		show_state(music_text, DeadHunter.music_volumen > 0f);
		show_state(soundfx_text, DeadHunter.effects_volumen > 0f);
		show_state(notifications_text, DeadHunter.ALLOW_NOTIFICATIONS);
	}

	public void toggle_music() {
		// On is the default volume that loadConfigParameters uses when no pref is saved.
		DeadHunter.music_volumen = DeadHunter.music_volumen > 0f ? 0f : 0.15f;
		SaveLoadData.saveFloat("music", DeadHunter.music_volumen);
		foreach (MusicVolume music in FindObjectsOfType<MusicVolume>()) {
			music.updateVolume();
		}
		update_ui();
	}

	public void toggle_soundfx() {
		DeadHunter.effects_volumen = DeadHunter.effects_volumen > 0f ? 0f : 1f;
		SaveLoadData.saveFloat("soundfx", DeadHunter.effects_volumen);
		update_ui();
	}

	public void toggle_notifications() {
		DeadHunter.ALLOW_NOTIFICATIONS = !DeadHunter.ALLOW_NOTIFICATIONS;
		SaveLoadData.saveInt("allow_notifications", DeadHunter.ALLOW_NOTIFICATIONS ? 1 : 0);
		update_ui();
	}

	void show_state(tk2dTextMesh label, bool on) {
		label.text = LoadLanguage.gettext(on ? "ON" : "OFF");
		label.Commit();
	}
}
