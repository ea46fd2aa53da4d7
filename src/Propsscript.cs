/*
 * Shows the count of one of two items on a UI slot, and picks which item by the GameObject's name:
 * "Image_clour" or "Image_clean". On start it loads only that slot's count from GameDataManager
 * into Commondata. It then calls ChangeTextnum, which shows an add icon when the count is zero and
 * the number otherwise. ChangeTextnum can be called again after Commondata changes to refresh the
 * slot. An object with any other name changes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class Propsscript : MonoBehaviour
{
    public Text bullNumber;//数字  
    
    public GameObject AddObj;
    public GameObject NumberObj;
    // Use this for initialization
    void Start()
    {
        if (gameObject.name == "Image_clour")
        {
            Commondata.current_clourbull_num = Singleton<GameDataManager>.Instance.getNumClourBull();
        }
        else if(gameObject.name=="Image_clean")
        {
            Commondata.current_cleanbull_num = Singleton<GameDataManager>.Instance.getNumCleanBull();
        }
        ChangeTextnum();
    }
    public void ChangeTextnum()
    {
        // Both shared counts are clamped to zero whichever slot this is, so a negative value set
        // elsewhere reads as zero and shows the add icon.
        if (Commondata.current_clourbull_num < 0)
        {
            Commondata.current_clourbull_num = 0;
        }
        if (Commondata.current_cleanbull_num < 0)
        {
            Commondata.current_cleanbull_num = 0;
        }
        // For a named slot exactly one of AddObj and NumberObj ends up active, and the text is
        // written only when the number is shown.
        if (gameObject.name == "Image_clour")
        {
            if (Commondata.current_clourbull_num == 0)
            {
                AddObj.SetActive(true);
                NumberObj.SetActive(false);
            }
            else
            {
                AddObj.SetActive(false);
                NumberObj.SetActive(true);
                bullNumber.text = Commondata.current_clourbull_num.ToString();
            }
        }
        else if (gameObject.name == "Image_clean")
        {
            if (Commondata.current_cleanbull_num == 0)
            {
                AddObj.SetActive(true);
                NumberObj.SetActive(false);
            }
            else
            {
                AddObj.SetActive(false);
                NumberObj.SetActive(true);
                bullNumber.text = Commondata.current_cleanbull_num.ToString();
            }
        }
    }

}
