/*
 * Rocks the object back and forth around rot with a ping-pong TweenRotation. The tween is switched
 * on for two effect durations on a repeating timer, then switched off until the next call.
 */
using UnityEngine;

public class LevelEffect : MonoBehaviour
{

    public float EffectDuration = 2f;
    public float repeatRate = 4f;
    public Vector3 rot = new Vector3(0, 0, 45);
    private TweenRotation comp;

    public float minstartDuration;
    public float maxstartDuration = 3f;

    void Start()
    {
        Quaternion qua = Quaternion.Euler(rot);
        comp = TweenRotation.Begin(gameObject, EffectDuration, qua);
        comp.style = UITweener.Style.PingPong;
        // The tween swings from the negated angle to rot, so rot (0,0,45) sweeps from -45 to 45
        // degrees.
        Vector3 tempRot = new Vector3(-1 * rot.x, -1 * rot.y, -1 * rot.z);
        comp.from = tempRot;

        comp.enabled = false;

        // The first play comes at a random time between minstartDuration and maxstartDuration.
        // Each later play comes repeatRate plus two durations after the one before: 4 + 2×2 = 8
        // seconds by default, which leaves a 4 second rest after each 4 second swing.
        InvokeRepeating("playEffect", Random.Range(minstartDuration, maxstartDuration), repeatRate + (EffectDuration * 2));
    }

    void playEffect()
    {
        comp.enabled = true;
        StartCoroutine(unActive());
    }

    System.Collections.IEnumerator unActive()
    {
        yield return new WaitForSeconds(EffectDuration * 2);
        comp.enabled = false;
    }
}
