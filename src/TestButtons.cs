/*
 * Each frame, in edit mode as well as play mode, fills two button lists from their parents'
 * children when the lists are empty. It then numbers the second list's buttons from 1 by setting
 * each one's label text, ButtonLevel and GameObject name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TestButtons : MonoBehaviour
{
    public Transform Parent1;
    public List<Transform> Buttons1;

    public Transform Parent2;
    public List<Transform> Buttons2;

 
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A list is filled only while it is empty, so children added later are ignored until the
        // list is cleared.
        if (Parent1 != null && Buttons1.Count == 0)
        {
            foreach (Transform V in Parent1)
                Buttons1.Add(V);
        }
        if (Parent2 != null && Buttons2.Count == 0)
        {
            foreach (Transform V in Parent2)
                Buttons2.Add(V);
        }

        int Level = 1;
        for (int i = 0; i < Buttons2.Count; i++)
        {
            butttonAnimation buttonAnimation = Buttons2[i].GetComponent<butttonAnimation>();

            Text numText = buttonAnimation.LevelText.GetComponentInChildren<Text>();
            numText.text = Level.ToString();
            buttonAnimation.ButtonLevel = Level;

            Buttons2[i].name = Level.ToString();

            Level += 1;
        }
    }
}
