/*
 * A collectible coin that removes itself past x = -3.2. On touching the man it adds one coin,
 * saves the total under "ninja_coins" and disappears.
 */
using UnityEngine;
public class Coin : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        if (transform.position.x < -3.2f)
        {
            Destroy(gameObject);
        }
    }


    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "man")
        {
            R.coin++;
            PlayerPrefs.SetInt("ninja_coins", R.coin);
            Destroy(gameObject);
        }

        
    }
}
