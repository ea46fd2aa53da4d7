/*
 * Cycles the SpriteRenderer on this object through SpriteFrames, advancing one frame whenever a
 * countdown of Interval seconds runs out.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSwitcher : MonoBehaviour
{
    public float Interval = 0.25f;

    public List<Sprite> SpriteFrames = new List<Sprite>();

    private SpriteRenderer spriteRenderer;

    public int Index;
    public float Timer;

    protected virtual void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    protected virtual void Update()
    {
        Timer -= Time.deltaTime;
        if (Timer <= 0)
        {
            Timer = Interval;

            if (SpriteFrames.Count > 0)
            {
                // With Index starting at 0 the first switch shows frame 1; with 3 frames Index
                // goes 1, 2, 0.
                Index = (Index + 1) % SpriteFrames.Count;

                spriteRenderer.sprite = SpriteFrames[Index];
            }
            else
            {
                spriteRenderer.sprite = null;
            }
        }
    }
}
