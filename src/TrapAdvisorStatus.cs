/*
 * Shows the first _stars star images and hides the rest, with the user count in parentheses. With
 * five images and 3 stars, images 0 to 2 show; with 0 stars, none show.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapAdvisorStatus : MonoBehaviour
{
    public Image[] stars;
    public Text users;

    public void SetStarsAndUsers(int _stars, int _users)
    {
        users.text = "(" + _users.ToString() + ")";
        for (int i = 0; i < stars.Length; i ++)
        {
            if ( i < _stars)
            {
                stars[i].gameObject.SetActive(true);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
        }
    }

}
