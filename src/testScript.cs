/*
 * Click hides the assigned text object, for example from a UI button.
 */
using UnityEngine;

public class testScript : MonoBehaviour
{
    public GameObject text;
    public void Click()
    {
        text.SetActive(false);
    }
    
}
