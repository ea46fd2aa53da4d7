/*
 * Removes bubbles that collide with this object, working through the BubbleManager on the object
 * named "Controller". A shooter bubble is removed and the firing state is cleared. A new shooter
 * is loaded, the trail effect goes back to the pool, and the combo counter and reward display are
 * set to 0. Bubbles on the fall layer are removed with boom0 after 0.02 s, except those of type
 * Color54, Color59 or Color60. OnCollisionStay2D does the same, except that it removes a shooter
 * with RemoveForDespawn(true) instead of BeginRemove.
 */
using UnityEngine;

public class LaserControl : MonoBehaviour
{

    GameObject bubbleControl;
    BubbleManager bullmanager;

    void Start()
    {
        bubbleControl = GameObject.Find("Controller");
        bullmanager = bubbleControl.GetComponent<BubbleManager>();
    }

    // Update is called once per frame
    void Update()
    {
    }


    void OnCollisionEnter2D(Collision2D col)
    {
        Bubble bubble = col.gameObject.GetComponent<Bubble>();
        // Contacts with objects that have no Bubble component are ignored.
        if (col.gameObject == null || bubble == null) return;

        if (bubble.isShooter)
        {
            // Clearing isShooter first means a later contact from the same bubble takes the other
            // branch and does not load a second shooter.
            bubble.isShooter = false;
            bubble.BeginRemove(0.0f, bullmanager.boom1);
            bullmanager._fired = false;
            bullmanager._shooter = null;
            bullmanager.LoadShooterBubble();
            // The trail is despawned only if one is attached, and the reference is then cleared so
            // it cannot be despawned twice.
            if (bullmanager.tuoweiEffect)
            {
                bullmanager.ballPool.Despawn(bullmanager.tuoweiEffect.transform, bullmanager.ballPool.transform);
                bullmanager.tuoweiEffect = null;
            }
            Commondata.Combo_number = 0;             //重置计数器
            bullmanager.rewardChangeScri.setValue(0);
        }
        else if (bubble.gameObject.layer == G.FallLayer && bubble.type != Bubble.Type.Color54 && bubble.type != Bubble.Type.Color59 && bubble.type != Bubble.Type.Color60)
        {
            bubble.BeginRemove(0.02f, bullmanager.boom0);
        }
    }

    void OnCollisionStay2D(Collision2D col)
    {
        Bubble bubble = col.gameObject.GetComponent<Bubble>();
        if (col.gameObject == null || bubble == null) return;

        // This runs on every physics step while contact lasts, so it also catches a shooter still
        // touching after the Enter callback.
        if (bubble.isShooter)
        {
            bubble.isShooter = false;
            bubble.RemoveForDespawn(true);
            bullmanager._fired = false;
            bullmanager._shooter = null;
            bullmanager.LoadShooterBubble();
            if (bullmanager.tuoweiEffect)
            {
                bullmanager.ballPool.Despawn(bullmanager.tuoweiEffect.transform, bullmanager.ballPool.transform);
                bullmanager.tuoweiEffect = null;
            }
            Commondata.Combo_number = 0;             //重置计数器
            bullmanager.rewardChangeScri.setValue(0);
        }
        else if (bubble.gameObject.layer == G.FallLayer && bubble.type != Bubble.Type.Color54 && bubble.type != Bubble.Type.Color59 && bubble.type != Bubble.Type.Color60)
        {
            bubble.BeginRemove(0.02f, bullmanager.boom0);
        }
    }
}
