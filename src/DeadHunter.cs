/*
 * Holds the game's global settings and state as static fields that any script reads and writes
 * directly; the class has no instance members. The groups cover server and quality settings,
 * controls and sound, mode flags, game and mission counters, consumables, daily reward tables and
 * notification lists. Values set here are defaults that other code replaces, for example from
 * saved data.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeadHunter : MonoBehaviour {

	public enum calidad { normal, super }

	//AJUSTES:
	public static string ZHunterEditorURL = "http://levels.example/editor/";
	public static string LoggerURL = "http://logs.example/logger/";
	/// <summary>
	/// AssetBundleManager passes this to the loader; a new number names a new cache file, so the
	/// bundle is downloaded again and older versions are deleted.
	/// </summary>
	public static int ZHunterAssetBundleVersion = 1;
	public static string iabbillingid = string.Empty;
	public static string fyber_appId = string.Empty;
	public static string fyber_secret = string.Empty;
	public static int maxFramesPerSecond = 60;
	public static bool sendGA = true;
	public static bool doBackup = false;
	public static bool firstrun = false;
	public static bool ALLOW_LOGGER = true;
	public static bool ALLOW_M16GIFT = true;
	public static bool ALLOW_NOTIFICATIONS = true;
	public static bool allow_temp_notifications = false;
	public static bool show_admob = true;

	//CALIDAD:
	public static calidad resolucion = calidad.super;
	public static bool show_shadows = false;
	public static bool show_GLOW_EFFECTS = true;
	public static bool show_HIGH_EFFECTS = false;
	public static bool show_SpecialEffectsFX = false;
	public static float multiplier_cam_size_aditional = 0.7f;

	//CONTROLES Y SONIDO:
	public static float move_sensibilidad_min = 0.1f;
	public static float move_sensibilidad_scalon = 0.1f;
	/// <summary>
	/// AutoFireCS uses this when no "move_sensibilidad" is saved.
	/// </summary>
	public static float move_sensibilidad_default = 0.5f;
	public static int ejes = 0;
	public static float music_volumen = 0.15f;
	public static float effects_volumen = 1f;
	public static float zoom_max_value = 10f;
	public static float stability_max_value = 120f;
	public static bool iszoom = false;

	//MODOS:
	public static bool MODE_BONUS = false;
	public static bool MODE_CUTSCENE = false;
	public static bool MODE_EXTREME = false;
	public static bool MODE_EXTREMEv2 = false;
	public static bool MODE_LEVEL_EDITOR = false;
	public static bool MODE_LEVEL_LOADFROMRESOURCES = false;
	public static bool MODE_LEVEL_LOCAL_EDITOR = false;
	public static bool MODE_LEVEL_TEST = false;
	public static bool MODE_MULTIPLAYER = false;
	public static bool MODE_MULTIPLAYER_ISZOMBIE = false;
	public static bool MODE_TEST_LOCALMISSION = false;
	public static bool MODE_TRAILER = false;
	public static bool show_MODE_EXTREME = false;
	public static string TestScene = string.Empty;
	public static string URLLevel = string.Empty;
	public static bool downloadFromURL = false;
	/// <summary>
	/// LoadMission sizes its region arrays as this plus one, so regions 1 to 4 can be used as
	/// indexes directly.
	/// </summary>
	public static int numero_regiones = 4;
	public static int region_multiplayer = 1;

	//ESTADO DEL JUEGO:
	public static int status_game = 0;
	public static int tutorial_status = 99;
	/// <summary>
	/// Set while a dialog is open; AutoFireCS, HeartsControl and the Facebook panel set and clear
	/// it.
	/// </summary>
	public static bool is_ui_window_opened = false;
	public static bool press_android_button = false;
	public static bool open_ui_options = false;
	public static bool nopausestatus = false;
	/// <summary>
	/// Time.timeScale is set back to this when the power-up dialogs close.
	/// </summary>
	public static float TimeScaleGame = 1f;
	public static int contadorsegundosjugados = 0;
	public static string ultima_pantalla_visitada = string.Empty;
	public static int shop_show_id_weapon = 0;
	public static int show_note_unlocked = 0;
	public static string PUSH_GIFT = string.Empty;
	public static bool PUSH_active = false;
	public static string lastIAPPurchased = string.Empty;
	public static bool openIAPforOffer = false;
	public static bool starterlastopportunidad = false;
	public static int counter_playbeZombie = 0;
	public static int counter_show_offer_powerups = 0;

	//MISION:
	public static bool iscompleted = false;
	public static bool has_disparado_humano = false;
	public static bool es_arma_cedida = false;
	public static string ultimo_humanodisparado = string.Empty;
	public static string ultimo_zombie = string.Empty;
	public static int zombies_died = 0;
	public static int zombies_objetivo = 0;
	public static int headshots = 0;
	public static int disparos = 0;
	public static int safehumans = 0;
	public static int money_objetivo = 0;
	public static int money_for_each_extra = 10;
	public static int money_for_headshot = 25;
	public static int secretbox_dinero_conseguido = 0;
	public static int multiplier_coins = 1;
	public static int multiplier_secretbox = 1;
	public static int not_recomended_requeriments_weapon = 0;
	public static int spankys_usados = 0;
	public static int hollowbullets_usados = 0;
	public static int radarcells_usados = 0;
	public static float tiempo_para_consumibles = 10f;
	public static float action_dog_time = 5f;

	//CONSUMIBLES Y ENERGIA:
	public static int initial_spankys = 3;
	public static int initial_bullets_hollow = 3;
	public static int initial_radarcells = 3;
	/// <summary>
	/// HeartsControl replaces this with the saved "heart_every_minutes" when one exists.
	/// </summary>
	public static int heart_every_minutes = 10;

	//RECOMPENSA DIARIA (1 dinero, 2 oro, 3 spanky, 4 hollow, 5 radar, 6 perros):
	public static int actualday = 0;
	/// <summary>
	/// ConvertTime.CalculateisNextDay writes actualday and dayslogged and sets show_daily_reward
	/// when a new day arrives.
	/// </summary>
	public static int dayslogged = 0;
	public static bool show_daily_reward = false;
	/// <summary>
	/// Both arrays hold 8 entries read at the same index: index 0 gives 100 money and index 6 gives
	/// 5 gold.
	/// </summary>
	public static int[] daily_reward_type = { 1, 3, 1, 4, 1, 5, 2, 6 };
	public static int[] daily_reward_value = { 100, 1, 200, 2, 300, 2, 5, 1 };

	//NOTIFICACIONES:
	public static int hour_daily = 20;
	public static int minutes_daily = 0;
	public static List<string> notif_id = new List<string>();
	public static List<int> notif_upgrade_weapon = new List<int>();
	public static List<string> notif_upgrade_mejoraname = new List<string>();
	public static List<string> notif_upgrade_mejoraarmaname = new List<string>();
}
