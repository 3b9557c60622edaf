/*
 * Runs a bottom tab bar. Start wires each button to switch to its own index and then opens tab 0.
 * A switch slides the chosen button to BtnOutX and every other button to BtnInX with a 0.4 s
 * DOTween ease, and leaves only the matching tab active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BottomTabs : MonoBehaviour
{
    public TabAndButton[] Tabs;
    public float BtnOutX;
    public float BtnInX;

    void Start()
    {
        for (int x = 0; x < Tabs.Length; x++)
        {
            // Copies the index so each listener captures its own value instead of the shared loop
            // variable.
            int tempTabIndex = x;
            Tabs[x].Btn.onClick.AddListener(() => { SwitchToTab(tempTabIndex); });
        }

        SwitchToTab(0);
    }

    private void SwitchToTab(int switchToTabIndex)
    {
        for (int x = 0; x < Tabs.Length; x++)
        {
            if (x == switchToTabIndex)
            {
                Tabs[x].Btn.GetComponent<RectTransform>().DOAnchorPosX(BtnOutX, 0.4f).SetEase(Ease.OutQuint);
                Tabs[x].Tab.gameObject.SetActive(true);
            }
            else
            {
                Tabs[x].Btn.GetComponent<RectTransform>().DOAnchorPosX(BtnInX, 0.4f).SetEase(Ease.OutQuint);
                Tabs[x].Tab.gameObject.SetActive(false);
            }
        }
    }
}
