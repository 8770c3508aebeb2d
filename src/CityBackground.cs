/*
 * Scrolls a sprite horizontally by speed each frame and snaps it back once it has travelled the
 * sprite's width minus the screen width, giving a looping background.
 */
using UnityEngine;

public class CityBackground : MonoBehaviour
{
    public float speed;
    public float startPos;
    private float endPos;
    private float currentPos;
    private float height;
    private float width;
    private float backWid;

    void Start()
    {
        height = Camera.main.orthographicSize * 2;
        // Gives the world-space screen width: orthographic size 5 on 16:9 gives height 10 and
        // width about 17.8.
        width = (Screen.width * height) / Screen.height;

        // Overwrites the inspector value with the left screen edge.
        startPos = -width / 2;
        backWid = gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        endPos = startPos - (backWid - width);
        currentPos = startPos;
    }


    void Update()
    {
        // With negative speed the sprite moves left until it passes endPos; with positive speed it
        // never resets.
        if (currentPos >= endPos)
        {
            currentPos += speed;
            transform.position = new Vector3(currentPos, transform.position.y, transform.position.z);
        }
        else
        {
            currentPos = startPos;
        }

    }
}
