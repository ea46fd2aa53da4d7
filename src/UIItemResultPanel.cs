/*
 * Plays StartSound and shows the Color child when Commondata.BuyColor is true, or the Clean child
 * otherwise. It then closes its Popup after one second, using Invoke by name.
 */
using UnityEngine;

public class UIItemResultPanel : MonoBehaviour
{
    public AudioClip StartSound;
    public Ricimi.Popup PopSet;
    public GameObject Color;
    public GameObject Clean;
    private void Start()
    {
        Singleton<AudioManager>.Instance.PlaySound(StartSound);
        if (Commondata.BuyColor)
        {
            Color.SetActive(true);
        }
        else
        {
            Clean.SetActive(true);
        }

        Invoke("Close", 1f);
    }

    private void Close()
    {
        PopSet.Close();
    }
}
