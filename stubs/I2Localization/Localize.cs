// Stand-in for I2 Localization core: Localize, the component that puts a term's translation into its Text or UILabel.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm;

        void OnEnable()
        {
            OnLocalize();
        }

        public void OnLocalize(bool Force = false)
        {
            if (!Force && (!enabled || !gameObject.activeInHierarchy)) return;
            string translation = LocalizationManager.GetTermTranslation(mTerm);
            if (translation == null) return;
            LocalizationManager.ApplyLocalizationParams(ref translation, this);
            Text text = GetComponent<Text>();
            if (text != null) { text.text = translation; return; }
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = translation;
        }
    }
}
