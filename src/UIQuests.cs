/*
 * Quest popup that plays StartSound on start and, on Close, plays CloseSound and closes its Popup.
 */
using UnityEngine;

public class UIQuests : MonoBehaviour
{
    public Ricimi.Popup popSet;
    public AudioClip CloseSound;
    public AudioClip StartSound;
    private void Start()
    {
        Singleton<AudioManager>.Instance.PlaySound(StartSound);
    }

    public void Close()
    {
        Singleton<AudioManager>.Instance.PlaySound(CloseSound);
        popSet.Close();
    }
}
