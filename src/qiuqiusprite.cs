/*
 * Exposes a public SpriteRenderer field and has no behaviour of its own.
 */
using UnityEngine;

public class qiuqiusprite : MonoBehaviour
{
    public SpriteRenderer render;
}
