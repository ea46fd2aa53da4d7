// Stand-in for the Ricimi GUI pack: Transition, the scene fader (loads the scene halfway through the fade).
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Ricimi
{
    public static class Transition
    {
        public static void LoadLevel(string level, float duration, Color color)
        {
            GameObject go = new GameObject("Transition");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<TransitionFader>().Run(level, duration, color);
        }
    }

    public class TransitionFader : MonoBehaviour
    {
        public Color color;
        public string level;

        internal void Run(string level, float duration, Color color)
        {
            this.level = level;
            this.color = color;
            StartCoroutine(Fade(duration / 2f));
        }

        /// <summary>
        /// Only waits; nothing is drawn, whereas Ricimi's fader fades the screen to the color and
        /// back.
        /// </summary>
        IEnumerator Fade(float half)
        {
            yield return new WaitForSeconds(half);
            SceneManager.LoadScene(level);
            yield return new WaitForSeconds(half);
            Destroy(gameObject);
        }
    }
}
