/*
 * Plays monster voice clips through AudioManager, picking the clip set by MonsterTag, with
 * separate sets for 54 and 59. happy and monsterDead play only while a renderer on this object is
 * visible, which OnBecameVisible and OnBecameInvisible track. scared plays whether or not the
 * monster is visible. For any other tag, scared and happy stay silent while monsterDead falls back
 * to LongDrop.
 */
using UnityEngine;

public class MonsterAnimMashineController : MonoBehaviour
{
    public AudioClip dead;
    public AudioClip provoke;
    public AudioClip laugh;

    public AudioClip LongDrop;
    public AudioClip LongImpatient;
    public AudioClip LongProud;
    public AudioClip LongProvoke;
    public AudioClip LongTongue;
    public AudioClip TigerDead;
    public AudioClip TigerTongue;

    private GameObject controller;
    BubbleManager manager;

    private bool gameOver = false;
    /// <summary>
    /// Defaults to 54, so the first clip set is used unless the tag is changed.
    /// </summary>
    public int MonsterTag = 54;

    private bool monsterVisible = false;

    void Start()
    {
        controller = GameObject.Find("Controller");
        manager = controller.GetComponent<BubbleManager>();
    }

    public void scared()
    {
        if (MonsterTag == 54)
        {
            Singleton<AudioManager>.Instance.PlaySound(provoke);
        }
        else if (MonsterTag == 59)
        {
            Singleton<AudioManager>.Instance.PlaySound(LongImpatient);
        }
    }

    public void happy()
    {
        if (monsterVisible)
        {
            if (MonsterTag == 54)
            {
                Singleton<AudioManager>.Instance.PlaySound(laugh);
            }
            else if (MonsterTag == 59)
            {
                Singleton<AudioManager>.Instance.PlaySound(LongProud);
            }
        }
    }

    public void monsterDead()
    {
        if (monsterVisible)
        {
            if (MonsterTag == 54)
            {
                Singleton<AudioManager>.Instance.PlaySound(dead);
            }
            else if (MonsterTag == 59)
            {
                Singleton<AudioManager>.Instance.PlaySound(LongDrop);
            }
            else
            {
                // Any tag other than 54 or 59 still gets a death sound here.
                Singleton<AudioManager>.Instance.PlaySound(LongDrop);
            }
        }
    }

    void OnBecameVisible()
    {
        monsterVisible = true;
    }

    void OnBecameInvisible()
    {
        monsterVisible = false;
    }
}
