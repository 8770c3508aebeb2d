/*
 * Lets the player trade coins for sessions at five coins each. The session count is kept in
 * PlayerPrefs under "maxsession" (default 10), and coins in R.coin and "ninja_coins". init runs on
 * Start and on each OnEnable and presets the purchase to all that the coins can afford; OnBuy
 * spends them and OnBack returns to the start UI.
 */
using UnityEngine;

public class Buy : MonoBehaviour
{
    private int coins;
    private int amount;
    public UILabel yourcoin;
    public UILabel currentsession;
    public GameObject startUI;
    public UILabel sessionInput;
    void Start()
    {
        init();
    }
    void init() {
        coins = R.coin;
        // Integer division means 23 coins gives 4 sessions, leaving 3 coins unspent.
        amount = R.coin / 5;
        sessionInput.text = amount + string.Empty;
    }
    void Update()
    {
        currentsession.text = PlayerPrefs.GetInt("maxsession",10) + string.Empty;
        yourcoin.text = R.coin + string.Empty;
        if (Input.GetKeyUp(KeyCode.Escape)) {
            this.OnBack();
        }
    }
	public void OnEnable() {
        init();
    }
    public void OnBuy() {
        // Only emptiness of the input is checked; the quantity bought comes from amount.
        if (sessionInput.text == string.Empty)
        {
            return;
        }
        int session_num = PlayerPrefs.GetInt("maxsession", 10);        
        // amount was fixed at init; if coins have dropped since then, it is recomputed from what
        // remains.
        if (R.coin >= amount * 5)
        {
            session_num = session_num + amount;
            R.coin = R.coin - amount * 5;
        }
        else {
            amount = R.coin / 5;
            session_num = session_num + amount;
            R.coin = R.coin - amount * 5;
        }
        PlayerPrefs.SetInt("maxsession", session_num);
        PlayerPrefs.SetInt("ninja_coins", R.coin);
        // With amount at zero, a second press adds nothing until the panel is re-enabled and init
        // runs.
        amount = 0;
        sessionInput.text = amount + string.Empty;
    }
    public void OnBack() {
        gameObject.SetActive(false);
        startUI.SetActive(true);
    }
}
