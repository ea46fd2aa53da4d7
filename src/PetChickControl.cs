/*
 * Plays a pet chick's random reactions and its fly-off effect. GiveBubble acts on one roll in
 * three, because integer Random.Range excludes its upper bound. On that roll it picks one of two
 * clips at even odds, sets ani_tag to 1 with changeAni resetting it 0.5 s later, and spawns an
 * active numberChick copy.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class PetChickControl : MonoBehaviour
{
    public AudioClip clip1;
    public AudioClip clip2;
    public Animator anima;
    public GameObject numberChick;
    public GameObject prefabPar;

    public Vector3[] path;

    public void GiveBubble() { 
        int resultValued = UnityEngine.Random.Range(0, 3);
        if (resultValued == 2)
        {
            int vallR = UnityEngine.Random.Range(0, 2);
            if (vallR == 0)
            {
                Singleton<AudioManager>.Instance.PlaySound(clip2);
            }
            else
            {
                Singleton<AudioManager>.Instance.PlaySound(clip1);
            }

            anima.SetInteger("ani_tag", 1);
            Invoke("changeAni" , 0.5f);
            GameObject gameObj = Instantiate(numberChick);
            gameObj.SetActive(true);
        }
    }

    void changeAni()
    { 
        anima.SetInteger("ani_tag" , 0);
    }
    //特效
    public void playPartical() { 
        
        //创建特效预设
        GameObject effect = Instantiate(prefabPar, transform.position, UnityEngine.Quaternion.identity);

        // The effect copy lives for one second, while the chick waits 1.2 s before its 0.8 s
        // flight along path.
        Destroy(effect, 1f);

        //移动到目的地
        transform.DOPath(path, 0.8f, PathType.CatmullRom, PathMode.Ignore, 8).SetDelay(1.2f).SetAutoKill(true);
    }
}
