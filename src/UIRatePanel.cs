using UnityEngine;
using DG.Tweening;
using Ricimi;
using UnityEngine.SceneManagement;

public class UIRatePanel : MonoBehaviour {
    public Popup PopSet;

    public UIRatePanel() {
    }

    public void ReteMe() {
        Application.OpenURL("market://details?id=" + Application.identifier);
        if (Commondata.rate_is_loading)  {
            Commondata.rate_is_loading = false;
        }
        // The "rate" key is stored as 1 once the player has gone to the store.
        PlayerPrefs.SetInt ("rate", 1);
        PopSet.Close ();
    }

    public void Close_rete_panel() {
        // The rating popup is closed here, and the play popup spawned, only when all three flags
        // are set. In every other case the popup is left open and only the loading flag is
        // cleared.
        if (Commondata.rate_is_loading && Commondata.isNext && Commondata.rate_can_loading)  {
            PopSet.Close ();
            Singleton<GameDataManager>.Instance.SpawnPanel ("PlayGamePopup");
        }
        // Cleared whether or not the panel closed, so a later close call will never spawn the play
        // popup again.
        Commondata.rate_is_loading = false;
    }
}
