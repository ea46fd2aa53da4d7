// Stand-in for the Ricimi GUI pack: SpriteSwapper, switches its Image between two sprites.
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
    public class SpriteSwapper : MonoBehaviour
    {
        public Sprite enabledSprite;
        public Sprite disabledSprite;
        public bool swapped;

        public void SwapSprite()
        {
            swapped = !swapped;
            GetComponent<Image>().sprite = swapped ? disabledSprite : enabledSprite;
        }
    }
}
