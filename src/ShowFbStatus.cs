using UnityEngine;

/// <summary>
/// Holds a status label and a login flag; both lifecycle methods are empty.
/// </summary>
public class ShowFbStatus : MonoBehaviour
{
    public UILabel status;
    private bool IsLogin = false;

    void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
