/*
 * Keeps named string parameters on a GameObject for I2 localization. A serialized list of
 * name/value pairs answers lookups, and setting a value can re-run the Localize component on the
 * same object straight away. A separate small component calls EnableChangingCultureInfo(true) on
 * the localization manager when it starts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{
    public class AutoChangeCultureInfo : MonoBehaviour  
        {
        public void Start()
        {
			LocalizationManager.EnableChangingCultureInfo(true);
        }
        }
    public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
    {
        [System.Serializable]
        public struct ParamValue
        {
            public string Name;
            public string Value;
        }

        [SerializeField] public List<ParamValue> _Params = new List<ParamValue>();


        /// <summary>
        /// Does a linear scan with exact, case-sensitive matching, and the first entry with that
        /// name wins. An unknown name or a null list gives null.
        /// </summary>
        public string GetParameterValue(string ParamName)
        {
            if (_Params != null)
            {
                for (int i = 0, imax = _Params.Count; i < imax; ++i )
                {
                    if (_Params[i].Name == ParamName)
                        return _Params[i].Value;
                }
            }
            
            return null;
        }

        public void SetParameterValue(string ParamName, string ParamValue, bool localize=true )
        {
            bool found = false;
            for (int i = 0, imax = _Params.Count; i < imax; ++i)
            {
                if (_Params[i].Name == ParamName)
                {
                    // ParamValue is a struct, so a copy is changed and written back into the list.
                    // Assigning _Params[i].Value directly would not compile.
                    ParamValue param = _Params[i];
                    param.Value = ParamValue;
                    _Params[i] = param;
                    found = true;
                    break;
                }                   
            }

            // Unknown names are appended, so this method never adds a second entry for a name
            // already present.
            if (!found)
            {
                _Params.Add(new ParamValue { Name = ParamName, Value = ParamValue });
            }

            // With localize false, the text is not refreshed until OnLocalize is called.
            if (localize)
                OnLocalize();
        }

		public void OnLocalize()
		{
		    // Only a Localize component on this same GameObject is refreshed. If there is none,
		    // nothing happens.
		    Localize loc = GetComponent<Localize>();
		    if (loc != null) loc.OnLocalize(true);
		}

    }
}
