/*
 * Puts the man back at his start position whenever this object is enabled. OnDead ends a round: it
 * saves coins, keeps the higher of the stored best and geometric.roundNum under "score", shows
 * both values, hides the play objects and shows the start UI.
 */
using UnityEngine;

public class Dead : MonoBehaviour
{
    public UILabel currentscore_value;
    public UILabel bestscore_value;
    public GameObject currentscore;
    public GameObject bestscore;
    public GameObject wheel;
    public GameObject man;
    public GameObject clouds;
    public GameObject gameui;
    public GameObject endui;
    public GameObject startui;

    void Start()
    {
        man.transform.position = new Vector3(0, 1.13f, 0);
    }

    void OnEnable()
    {
        man.transform.position = new Vector3(0, 1.13f, 0);
    }

    public void OnDead() { 
        PlayerPrefs.SetInt("ninja_coins", R.coin);
        int score = PlayerPrefs.GetInt("score", 0);
        // For example, a stored best of 7 with roundNum 9 saves 9, while roundNum 5 keeps 7.
        if (score < geometric.roundNum)
        {
            score = geometric.roundNum;
        }
        PlayerPrefs.SetInt("score", score);
        currentscore.SetActive(true);
        bestscore.SetActive(true);
        currentscore_value.text = string.Empty + geometric.roundNum;
        bestscore_value.text = string.Empty + score;
        // Repositioning before deactivation means the man reappears at the start point when
        // reactivated.
        man.transform.position = new Vector3(0, 1.13f, 0);
        gameui.SetActive(false);
        wheel.SetActive(false);
        man.SetActive(false);
        clouds.SetActive(false);
        startui.SetActive(true);
    }
}
