/*
 * Button handlers for the achievement screen: open its scene, show the code panel (fourth child)
 * and, when a typed code passes the social key check, hide the panel and refresh that row.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchButtFunctions : MonoBehaviour
{
    public void LoadAchievementMenu(){
        Application.LoadLevel((int)GameManager.SceneNav.ACHIEVEMENT_MENU);
    }

    public void EnterCode(){
        transform.GetChild(3).gameObject.SetActive(true);
    }

    public void CheckCode(){
        // Reads the first InputField found under this object. On a false result nothing changes,
        // so the panel stays open for another try.
        bool pass = PlayerData.control.achievementData.CheckSocialKey(gameObject.GetComponentInChildren<InputField>().text);
        if(pass){
            transform.GetChild(3).gameObject.SetActive(false);
            GameObject.Find("MenuCanvas").GetComponent<AchievementMenu>().RefreshAchObject(PlayerData.AchievementData.KEY.SOCIAL_KEY);
        }
    }
}
