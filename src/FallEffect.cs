/*
 * Turns the object into a short-lived physics body that falls under heavy gravity with a random
 * sideways push, then hands it to BubbleDestroy after a random delay. Start and SetCollidRange
 * each add the circle collider if it is missing, so the radius can be set whether or not Start has
 * already run.
 */
using UnityEngine;

public class FallEffect : MonoBehaviour
{

    public float initialAngle;
    public float initialVelocity = 10f;

    Rigidbody2D rigid;
    CircleCollider2D circle;

    void Start()
    {
        gameObject.layer = G.FallLayer;

        rigid = gameObject.GetComponent<Rigidbody2D>();
        if (rigid == null)
        {
            rigid = gameObject.AddComponent<Rigidbody2D>();
        }

        rigid.isKinematic = false;
        rigid.gravityScale = 60f;
        rigid.mass = 1f;

        rigid.freezeRotation = true;
        // The int overload of Random.Range excludes its upper bound, so the push lies between -500
        // and 499. It is added to any velocity the body already had.
        rigid.velocity += new Vector2(Random.Range(-500, 500), 0);

        circle = gameObject.GetComponent<CircleCollider2D>();
        if (circle == null)
        {
            circle = gameObject.AddComponent<CircleCollider2D>();
        }
        circle.isTrigger = false;

        float time = Random.Range(0.5f, 0.8f);
        // After 0.5 to 0.8 seconds, removal goes through BubbleDestroy.Instance rather than a
        // direct Destroy.
        Invoke("DestroySelf", time);
    }

    private void DestroySelf()
    {
        BubbleDestroy.Instance.DestroyBubble(gameObject);
    }

    public void SetCollidRange(float radiusTemp)
    {
        if (circle == null)
        {
            circle = gameObject.GetComponent<CircleCollider2D>();
            if (circle == null)
            {
                circle = gameObject.AddComponent<CircleCollider2D>();
            }
            circle.isTrigger = false;
        }
        circle.radius = radiusTemp;
    }
}
