// Stand-in for DOTween: DOTweenPath, the inspector-made path animation component.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public PathType pathType = PathType.Linear;
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public List<Vector3> wps = new List<Vector3>();
        public UnityEvent onComplete = new UnityEvent();
        Tween tween;

        void Start()
        {
            if (autoPlay) DOPlay();
        }

        public void DOPlay()
        {
            if (tween != null) return;
            tween = ShortcutExtensions.Path(transform, wps.ToArray(), duration, pathType, isLocal)
                .SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill)
                .OnComplete(() => onComplete.Invoke());
        }
    }
}
