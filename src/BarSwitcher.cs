/*
 * Keeps exactly one button/panel pair selected: at start and on each OnButtonPress call, the
 * pressed index gets the highlight color and an active panel, and every other index is dimmed with
 * its panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class BarSwitcher : MonoBehaviour
{
    public Button[] myButtons;
    public GameObject[] panels;
    Color colorSelect = new Color(0.91f, 0.66f, 0.24f);
    Color colorNormal = new Color(0.38f, 0.35f, 0.29f);
    // Start is called before the first frame update
    void Start()
    {
        OnButtonPress(0);
    }
    
    public void OnButtonPress(int _btnId)
    {
        // The loop runs over myButtons, so panels needs at least as many entries, matched by
        // index.
        for (int x = 0; x < myButtons.Length; x++)
        {
            if (x == _btnId)
            {
                myButtons[x].GetComponent<Image>().color = colorSelect;
                panels[x].gameObject.SetActive(true);
            }
            else
            {
                myButtons[x].GetComponent<Image>().color = colorNormal;
                panels[x].gameObject.SetActive(false);
            }
        }
        
    }
}
