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
        // The rating popup always closes; the play popup is spawned only when all three flags are set.
        PopSet.Close ();
        if (Commondata.rate_is_loading && Commondata.isNext && Commondata.rate_can_loading)  {
            Singleton<GameDataManager>.Instance.SpawnPanel ("PlayGamePopup");
        }
        // Cleared so a later close call will never spawn the play popup again.
        Commondata.rate_is_loading = false;
    }
}
