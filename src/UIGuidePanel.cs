/*
 * Shows a level-specific tutorial overlay when the panel starts. Start caches the BubbleManager
 * and the Popup on this object, then initPanelData picks a prefab by Commondata.level_number, sets
 * a matching PlayerPrefs key to 1 and parents the new instance under this panel. Levels without an
 * entry create no instance; they clear the manager's isGuide flag and hide the panel. When the
 * player confirms, ClickTheYes closes the popup and Test removes the overlay. On level 1 Test also
 * adds a finger popup to the Canvas, and on every level it clears isGuide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGuidePanel : MonoBehaviour
{
    /// <summary>
    /// Holds the overlay that initPanelData spawned for the current level. It stays null on levels
    /// with no entry, and Test destroys it and sets it back to null.
    /// </summary>
    private GameObject guide;
    /// <summary>
    /// Found in Start before initPanelData runs. The default branch and Test both write its flags,
    /// so both need it to be set first.
    /// </summary>
    private BubbleManager manager;
    /// <summary>
    /// Popup component on this same GameObject, closed by ClickTheYes before the guide is removed.
    /// </summary>
    private Ricimi.Popup PopSet;
    /// <summary>
    /// The order matters: manager must be assigned before initPanelData, because the default branch
    /// uses it at once.
    /// </summary>
    void Start()
    {
        manager = FindObjectOfType<BubbleManager>();
        PopSet = GetComponent<Ricimi.Popup>();
        initPanelData();
    }

    /// <summary>
    /// Each listed level runs the same steps: set the level's PlayerPrefs flag to 1, instantiate
    /// its prefab from Resources, parent it under this panel, and reset its local scale and
    /// position. Call it once per panel, because a second call overwrites guide and Test then
    /// destroys only the newer instance.
    /// </summary>
    public void initPanelData()
    {
        // Level numbers and asset suffixes don't match one to one. Level 3 loads Target_8 and sets
        // guide_Panel_8_edit, and level 10 uses suffix 13, so change the key and the path together
        // when editing a case. Cases are matched by value, so listing 79 before 48 has no effect.
        switch (Commondata.level_number)
        {
            case 1:
                // The flag is written as soon as the level matches, before the prefab is
                // instantiated and before the player confirms anything.
                PlayerPrefs.SetInt("guide_Panel_1_edit", 1);
                // The path is relative to a Resources folder and must name a GameObject prefab,
                // because the result is cast with as.
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_1") as GameObject));
                // SetParent without a second argument keeps the world transform, which changes the
                // local scale and position under this panel. The two lines after it undo that.
                guide.transform.SetParent(gameObject.transform);
                // Resetting to unit scale and zero local position places the overlay at the
                // panel's origin at its authored size, whatever world transform it had when
                // spawned.
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 2:
                PlayerPrefs.SetInt("guide_Panel_2_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_2") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            // From here the case values and suffixes differ: level 3 uses suffix 8, level 4 uses
            // suffix 4 and level 5 uses suffix 6.
            case 3:
                PlayerPrefs.SetInt("guide_Panel_8_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_8") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 4:
                PlayerPrefs.SetInt("guide_Panel_4_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_4") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 5:
                PlayerPrefs.SetInt("guide_Panel_6_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_6") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            // Levels 6 and 7 have no case and fall to default, as do all other unlisted levels.
            case 8:
                PlayerPrefs.SetInt("guide_Panel_7_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_7") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 9:
                PlayerPrefs.SetInt("guide_Panel_9_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_9") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 10:
                PlayerPrefs.SetInt("guide_Panel_13_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_13") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 18:
                PlayerPrefs.SetInt("guide_Panel_12_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_12") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 20:
                PlayerPrefs.SetInt("guide_Panel_32_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_32") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 24:
                PlayerPrefs.SetInt("guide_Panel_11_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_11") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 29:
                PlayerPrefs.SetInt("guide_Panel_14_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_14") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 38:
                PlayerPrefs.SetInt("guide_Panel_15_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_15") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 79:
                PlayerPrefs.SetInt("guide_Panel_16_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_16") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 48:
                PlayerPrefs.SetInt("guide_Panel_17_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_17") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 50:
                PlayerPrefs.SetInt("guide_Panel_18_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_18") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 84:
                PlayerPrefs.SetInt("guide_Panel_19_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_19") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 90:
                PlayerPrefs.SetInt("guide_Panel_20_edit", 1);
                guide = Instantiate((Resources.Load("Prefabs/Guide/Target_20") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            // Levels from 201 upward load from the PanelGuide folder with Panel_ names instead of
            // Prefabs/Guide/Target_.
            case 201:
                PlayerPrefs.SetInt("guide_Panel_21_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_21") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 214:
                PlayerPrefs.SetInt("guide_Panel_22_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_22") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 241:
                PlayerPrefs.SetInt("guide_Panel_23_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_23") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 263:
                PlayerPrefs.SetInt("guide_Panel_24_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_24") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 281:
                PlayerPrefs.SetInt("guide_Panel_25_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_25") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 301:
                PlayerPrefs.SetInt("guide_Panel_26_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_26") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 315:
                PlayerPrefs.SetInt("guide_Panel_28_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_28") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 324:
                PlayerPrefs.SetInt("guide_Panel_29_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_29") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 352:
                PlayerPrefs.SetInt("guide_Panel_30_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_30") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 401:
                PlayerPrefs.SetInt("guide_Panel_31_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_31") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 501:
                PlayerPrefs.SetInt("guide_Panel_33_edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_33") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 531:
                PlayerPrefs.SetInt("guide_Panel_34edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_34") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            case 561:
                PlayerPrefs.SetInt("guide_Panel_35edit", 1);
                guide = Instantiate((Resources.Load("PanelGuide/Panel_35") as GameObject));
                guide.transform.SetParent(gameObject.transform);
                guide.transform.localScale = Vector3.one;
                guide.transform.localPosition = Vector3.zero;
                break;
            // Unlisted levels, including zero or negative values, end here with no guide instance
            // and no PlayerPrefs write.
            default:
                // Clears the same flag that Test clears, so a level without a guide ends in the
                // state a confirmed guide would.
                manager.isGuide = false;
                // Deactivating this GameObject hides the panel right after it started.
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Closes the popup first, then lets Test remove the overlay and update the manager, all in the
    /// same call.
    /// </summary>
    public void ClickTheYes()
    {
        PopSet.Close();
        Test();
    }

    /// <summary>
    /// Test does not close the popup itself. It removes only the guide and updates the manager's
    /// flags.
    /// </summary>
    public void Test()
    {
        // Unity's bool conversion on an Object is false both for null and for an already destroyed
        // object, so a repeated call skips Destroy.
        if (guide)
        {
            Destroy(guide);
            // Destroy takes effect at the end of the frame, so the field is cleared now to keep
            // later code away from the pending object.
            guide = null;
        }

        // Only level 1 gets the follow-up finger popup. Every other level goes straight to
        // clearing isGuide.
        if (Commondata.level_number == 1)
        {
            // Needs an active GameObject named exactly Canvas that has a Canvas component, because
            // GameObject.Find skips inactive objects.
            Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            GameObject obj = Resources.Load("Prefabs/PanelFingerPopup") as GameObject;
            GameObject fingerPopup = Instantiate(obj);
            fingerPopup.SetActive(true);
            // Scale is set to zero before parenting. With worldPositionStays false on the next
            // line, the local values are kept, so the popup starts at zero scale.
            fingerPopup.transform.localScale = Vector3.zero;
            fingerPopup.transform.SetParent(canvas.transform, false);
            // Set together with the popup spawn, so the manager gets isFingerTouch true only on
            // level 1.
            manager.isFingerTouch = true;
        }
        // Reached on every call, after any finger popup has been created.
        manager.isGuide = false;
    }

    public void playSound()
    {

    }
}
