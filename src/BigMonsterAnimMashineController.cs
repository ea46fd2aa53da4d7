// The big monster's animation controller: plays its mood states on its Animator, beside MonsterAnimMashineController.
using UnityEngine;

public class BigMonsterAnimMashineController : MonoBehaviour
{
    public Animator animator;

    public void scared()
    {
        animator.Play("scared");
    }

    public void happy()
    {
        animator.Play("happy");
    }

    public void monsterDead()
    {
        animator.Play("dead");
    }
}
