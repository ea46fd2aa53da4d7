/*
 * Shows the level's goal panel, then decides whether a tutorial popup follows. Start plays the
 * opening clip, activates one entry of target chosen by Commondata.current_game_type, and
 * schedules DelayClose three seconds later. DelayClose closes the popup, plays the close clip and
 * calls closeAnimation. closeAnimation acts only on the manager's first touch. For listed level
 * numbers it spawns GuidePopup while that level's saved guide flag is still 0. Every other path
 * sets the manager's isGuide to false.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ricimi;
using UnityEngine.SceneManagement;

public class UITargetPanel : MonoBehaviour {
    /// <summary>
    /// Indexed by game type in Start. Entries keep their prefab state unless Start activates them.
    /// </summary>
    public GameObject[] target;
    public Popup PopSet;
    /// <summary>
    /// Clip plays when the panel starts, and CloseClip plays when DelayClose runs.
    /// </summary>
    public AudioClip Clip;
    public AudioClip CloseClip;

    BubbleManager manager;

    void Start()
    {
        // The BubbleManager in the scene. closeAnimation reads and writes its isFirstTouch and
        // isGuide flags, so one must exist before DelayClose runs.
        manager = GameObject.FindObjectOfType<BubbleManager>();

        Singleton<AudioManager>.Instance.PlaySound(Clip);


        // Game types 1 to 5 light target[0] to target[4], and type 51 lights target[5], so target
        // needs at least six entries. Types 6 and 7, and any other value, show no target.
        if (Commondata.current_game_type == 1)
        {
            target[0].SetActive(true);
        }
        else if (Commondata.current_game_type == 2)
        {
            target[1].SetActive(true);
        }
        else if (Commondata.current_game_type == 3)
        {
            target[2].SetActive(true);

        }
        else if (Commondata.current_game_type == 4)
        {
            target[3].SetActive(true);

        }
        else if (Commondata.current_game_type == 5)
        {
            target[4].SetActive(true);
        }
        else if (Commondata.current_game_type == 6 || Commondata.current_game_type == 7)
        {
           
        }
        else if (Commondata.current_game_type == 51)
        {
            target[5].SetActive(true);
        }


        // The panel stays up for three seconds whatever the game type.
        Invoke("DelayClose", 3);
    }
    void DelayClose()
    {
		// Closing and the sound come before closeAnimation, so any GuidePopup appears after this
		// popup has started closing.
		PopSet.Close ();
        Singleton<AudioManager>.Instance.PlaySound(CloseClip);
        closeAnimation();
    }
    /// <summary>
    /// Public, and also called by DelayClose. isFirstTouch is cleared before the switch, so only
    /// the first call can spawn a guide; later calls only set isGuide false.
    /// </summary>
    public void closeAnimation(){
		if (manager.isFirstTouch) {
			manager.isFirstTouch = false;
			// Each case reads one saved flag with default 0. A flag never saved counts as "guide
			// not seen yet": it spawns GuidePopup and leaves isGuide untouched. Any other value
			// sets isGuide false. This class only reads these keys and never writes them.
			switch (Commondata.level_number) {
            case 1:

                    // Level 1 reads guide_Panel_1_edit; the spawn and skip branches below are
                    // repeated unchanged in every case.
                    if (PlayerPrefs.GetInt("guide_Panel_1_edit", 0) == 0)
                    {

                        // GuidePopup is spawned by name through GameDataManager. isGuide keeps its
                        // current value in this branch.
                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        // The saved flag is nonzero, meaning the guide was already shown, so play
                        // continues without it.
                        manager.isGuide = false;
                    }
                    break;
                case 2:

                    if (PlayerPrefs.GetInt("guide_Panel_2_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Key suffixes do not follow level numbers: level 3 reads guide_Panel_8_edit.
                // Match the key string exactly when adding or changing a case.
                case 3:

                    if (PlayerPrefs.GetInt("guide_Panel_8_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 4:

                    if (PlayerPrefs.GetInt("guide_Panel_4_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 5:

                    if (PlayerPrefs.GetInt("guide_Panel_6_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Levels 6 and 7 have no case and fall to default, so they never spawn a guide
                // here.
                case 8:

                    if (PlayerPrefs.GetInt("guide_Panel_7_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 9:

                    if (PlayerPrefs.GetInt("guide_Panel_9_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 10:

                    if (PlayerPrefs.GetInt("guide_Panel_13_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Level 18 reads guide_Panel_12_edit and level 20 reads guide_Panel_32_edit, so
                // suffix order and level order differ.
                case 18:

                    if (PlayerPrefs.GetInt("guide_Panel_12_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 20:

                    if (PlayerPrefs.GetInt("guide_Panel_32_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 24:

                    if (PlayerPrefs.GetInt("guide_Panel_11_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 29:

                    if (PlayerPrefs.GetInt("guide_Panel_14_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 38:

                    if (PlayerPrefs.GetInt("guide_Panel_15_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Case 79 sits out of numeric order. Case order in a switch has no effect on which
                // case matches.
                case 79:

                    if (PlayerPrefs.GetInt("guide_Panel_16_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 48:

                    if (PlayerPrefs.GetInt("guide_Panel_17_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 50:

                    if (PlayerPrefs.GetInt("guide_Panel_18_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 84:

                    if (PlayerPrefs.GetInt("guide_Panel_19_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 90:

                    if (PlayerPrefs.GetInt("guide_Panel_20_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Level numbers above 200 are matched the same way; level 201 reads
                // guide_Panel_21_edit.
                case 201:

                    if (PlayerPrefs.GetInt("guide_Panel_21_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 214:

                    if (PlayerPrefs.GetInt("guide_Panel_22_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                    
                case 241:

                    if (PlayerPrefs.GetInt("guide_Panel_23_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 263:

                    if (PlayerPrefs.GetInt("guide_Panel_24_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 281:

                    if (PlayerPrefs.GetInt("guide_Panel_25_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 301:

                    if (PlayerPrefs.GetInt("guide_Panel_26_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Level 315 reads guide_Panel_28_edit. No case here reads a key with suffix 27.
                case 315:

                    if (PlayerPrefs.GetInt("guide_Panel_28_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 324:

                    if (PlayerPrefs.GetInt("guide_Panel_29_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 352:

                    if (PlayerPrefs.GetInt("guide_Panel_30_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 401:

                    if (PlayerPrefs.GetInt("guide_Panel_31_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Level 501 reads guide_Panel_33_edit.
                case 501:

                    if (PlayerPrefs.GetInt("guide_Panel_33_edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 531:

                    // This key has no underscore before "edit". PlayerPrefs compares keys as exact
                    // strings, so whatever saves this flag must use the same spelling.
                    if (PlayerPrefs.GetInt("guide_Panel_34edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                case 561:

                    // Same spelling pattern as the previous case: guide_Panel_35edit, with no
                    // underscore before "edit".
                    if (PlayerPrefs.GetInt("guide_Panel_35edit", 0) == 0)
                    {

                        Singleton<GameDataManager>.Instance.SpawnPanel("GuidePopup");
                    }
                    else
                    {
                        manager.isGuide = false;
                    }
                    break;
                // Any level without a case, such as 6, 7 or 11, clears isGuide at once.
                default:
                    manager.isGuide = false;
                    break;
            }
        } else {
            // Not the first touch, so the guide is skipped without checking any saved flag.
            manager.isGuide = false;
        }
    }
}
