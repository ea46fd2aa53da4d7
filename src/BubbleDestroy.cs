using DG.Tweening;
using PathologicalGames;
using System.Collections;
using UnityEngine;

/// <summary>
/// Needs a BubbleManager on the same GameObject and a PoolManager pool named "poolBall" ready by
/// Start. The last instance to start becomes Instance.
/// </summary>
public class BubbleDestroy : MonoBehaviour
{
  public static BubbleDestroy Instance;
  public Transform TargetPoint;
  public GameObject ScorePopPerfab;
  public GameObject ballFallEffect;
  public GameObject monsterPoint;
  private int score;
  private int[] scoreList = new int[5]
  {
    300,
    400,
    500,
    600,
    800
  };
  /// <summary>
  /// Waits are cached so the coroutines don't allocate a new one each time.
  /// </summary>
  private WaitForSeconds secondFra = new WaitForSeconds(0.5f);
  private WaitForSeconds seconds = new WaitForSeconds(1f);
  private WaitForSeconds secondsMove = new WaitForSeconds(0.2f);
  private SpawnPool ballPool;
  private BubbleManager bullemanage;
  private Vector3 scaleSet;
  private Vector3 moveSet;

  private void Start()
  {
    if ((Object) BubbleDestroy.Instance != (Object) null)
      Object.Destroy((Object) BubbleDestroy.Instance);
    BubbleDestroy.Instance = this;
    this.bullemanage = this.GetComponent<BubbleManager>();
    this.ballPool = PoolManager.Pools["poolBall"];
  }

  public void DestroyBubble(GameObject BubbleObj)
  {
    // Name checks are case-sensitive and the first matching branch wins.
    if (((Object) BubbleObj).name.Contains("ball") || ((Object) BubbleObj).name.Contains("Ball_21_26") || ((Object) BubbleObj).name.Contains("BounceBall"))
    {
      // The int overload of Random.Range excludes its max, so index is 0 to 4 and the score is one
      // of 300, 400, 500, 600 or 800.
      int index = Random.Range(0, this.scoreList.Length);
      this.score = this.scoreList[index];
      this.bullemanage.ChangeFraction(this.score);
      Rigidbody2D component1 = BubbleObj.GetComponent<Rigidbody2D>();
      Collider2D component2 = BubbleObj.GetComponent<Collider2D>();
      FallEffect component3 = BubbleObj.GetComponent<FallEffect>();
      // Destroy only takes effect at the end of the frame. Going kinematic and disabling the
      // collider stop the bubble acting on physics before then.
      if ((bool) (Object) component1)
      {
        component1.isKinematic = true;
        Object.Destroy((Object) component1);
      }
      if ((bool) (Object) component2)
      {
        component2.enabled = false;
        Object.Destroy((Object) component2);
      }
      if ((bool) (Object) component3)
        Object.Destroy((Object) component3);
      // The score popup and the fall effect come from the same pool and are despawned by the timed
      // coroutines below.
      Transform transform1 = this.ballPool.Spawn(this.ScorePopPerfab);
      transform1.position = BubbleObj.transform.position;
      transform1.rotation = this.ScorePopPerfab.transform.rotation;
      transform1.GetComponent<FractionScript>().setNumber(this.score);
      this.StartCoroutine(this.FractionEffectHide(transform1));
      Transform transform2 = this.ballPool.Spawn(this.ballFallEffect);
      transform2.position = BubbleObj.transform.position;
      transform2.rotation = this.ballFallEffect.transform.rotation;
      this.StartCoroutine(this.BallFallEffectHide(transform2));
      // Pooled bubbles go back under the pool's transform, and all other bubbles are destroyed.
      if (BubbleObj.tag == "poolBall")
        this.ballPool.Despawn(BubbleObj.transform, this.ballPool.transform);
      else
        Object.Destroy((Object) BubbleObj);
    }
    else if (((Object) BubbleObj).name.Contains("Ball53"))
    {
      BubbleObj.GetComponent<Bubble>().isColliderRanged = true;
      // This reuses the last rolled score rather than rolling again, and it is 0 if nothing has
      // rolled yet.
      this.bullemanage.ChangeFraction(this.score);
      this.StartCoroutine(this.jumpTOTargetTwo(BubbleObj));
    }
    else
    {
      if (!((Object) BubbleObj).name.Contains("Ball54") && !((Object) BubbleObj).name.Contains("Ball59") && !((Object) BubbleObj).name.Contains("Ball60"))
        return;
      Debug.Log((object) "Remove Ball54");
      int tag = 0;
      if (((Object) BubbleObj).name.Contains("Ball54"))
        tag = 1;
      else if (((Object) BubbleObj).name.Contains("Ball59"))
        tag = 2;
      else if (((Object) BubbleObj).name.Contains("Ball60"))
        tag = 3;
      // Tag values are 1 for Ball54, 2 for Ball59 and 3 for Ball60.
      if (tag == 0)
        return;
      BubbleObj.GetComponent<Bubble>().isColliderRanged = true;
      this.bullemanage.ChangeFraction(this.score);
      this.StartCoroutine(this.jumpTOTarget(BubbleObj, tag));
    }
  }

  private IEnumerator jumpTOTargetTwo(GameObject col)
  {
    // Waits one frame; the check below covers the bubble being destroyed in the meantime.
    yield return (object) null;
    if ((bool) (Object) col)
    {
      col.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
      col.gameObject.transform.Find("monsterAC").GetComponent<Collider2D>().enabled = false;
      GameObject original = Object.Instantiate(Resources.Load("Monsters/Ball53_move"), col.gameObject.transform.position, col.gameObject.transform.rotation) as GameObject;
      Object.Destroy((Object) col.gameObject);
      // onMoveToPoint reads scaleSet, so it must be set before the call.
      this.scaleSet.Set(25f, 25f, 40f);
      this.onMoveToPoint(original);
    }
  }

  private IEnumerator jumpTOTarget(GameObject col, int tag)
  {
    yield return (object) null;
    if ((bool) (Object) col)
    {
      col.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
      col.gameObject.transform.Find("monsterAC").GetComponent<Collider2D>().enabled = false;
      GameObject original = (GameObject) null;
      switch (tag)
      {
        case 1:
          original = Object.Instantiate(Resources.Load("Monsters/Ball54_move"), col.gameObject.transform.position, col.gameObject.transform.rotation) as GameObject;
          this.scaleSet.Set(25f, 25f, 40f);
          break;
        case 2:
          original = Object.Instantiate(Resources.Load("Monsters/Ball59_move"), col.gameObject.transform.position, col.gameObject.transform.rotation) as GameObject;
          this.scaleSet.Set(6f, 6f, 6f);
          break;
        case 3:
          original = Object.Instantiate(Resources.Load("Monsters/Ball60_move"), col.gameObject.transform.position, col.gameObject.transform.rotation) as GameObject;
          this.scaleSet.Set(7f, 7f, 7f);
          break;
      }
      // The original is only replaced when the matching copy was created.
      if ((bool) (Object) original)
      {
        Object.Destroy((Object) col.gameObject);
        this.onMoveToPoint(original);
      }
    }
  }

  private void onMoveToPoint(GameObject obj)
  {
    GameObject gameObject = Object.Instantiate<GameObject>(this.monsterPoint, obj.transform.position, this.monsterPoint.transform.rotation);
    gameObject.SetActive(true);
    Object.Destroy((Object) gameObject, 1f);
    this.moveSet.Set(this.TargetPoint.position.x, this.TargetPoint.position.y, 0.0f);
    // Move and scale both start after 0.3s and last 1s, so the copy is destroyed at about 1.3s.
    // The rotation starts at once and lasts 0.8s.
    TweenSettingsExtensions.SetEase<Tweener>(TweenSettingsExtensions.SetDelay<Tweener>(ShortcutExtensions.DOMove(obj.transform, this.moveSet, 1f, true), 0.3f), Ease.Linear).OnComplete<Tweener>((TweenCallback) (() => this.onEnd(obj)));
    TweenSettingsExtensions.SetDelay<Tweener>(TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DOScale(obj.transform, this.scaleSet, 1f), Ease.InOutSine), 0.3f);
    TweenSettingsExtensions.SetEase<Tweener>(ShortcutExtensions.DORotate(obj.transform, Vector3.zero, 0.8f, RotateMode.Fast), Ease.InOutSine);
  }

  private void onEnd(GameObject obj) => Object.Destroy((Object) obj);

  private IEnumerator BallFallEffectHide(Transform effect)
  {
    yield return (object) this.seconds;
    this.ballPool.Despawn(effect);
  }

  private IEnumerator FractionEffectHide(Transform effect)
  {
    yield return (object) this.secondFra;
    this.ballPool.Despawn(effect);
  }
}
