// Stand-in for the Ricimi GUI pack: Popup, a panel that opens on top and destroys itself shortly after Close.
using UnityEngine;

namespace Ricimi
{
    public class Popup : MonoBehaviour
    {
        public float destroyTime = 0.2f;

        public void Open()
        {
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            transform.localScale = Vector3.one;
        }

        public void Close()
        {
            Destroy(gameObject, destroyTime);
        }
    }
}
