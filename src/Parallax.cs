/*
 * Moves a background sprite by a fraction of the camera's x position to create parallax. It shifts
 * its anchor by one sprite width once the camera gets far enough past it, so a repeated tile keeps
 * covering the view.
 */
using UnityEngine;
using Cinemachine;

public class Parallax : MonoBehaviour
{
    private float length, startPos;
    public GameObject cam;
    public float parallaxEffect;

    // Start is called before the first frame update
    void Start()
    {
        startPos=transform.position.x; 
        length=GetComponent<SpriteRenderer>().bounds.size.x;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // With parallaxEffect 0.3 and camera x 10, the layer sits 3 past startPos, and distance is
        // 7, the camera travel not matched by the layer.
        float distance = cam.transform.position.x * (1 - parallaxEffect);
        float moveAmount = cam.transform.position.x * parallaxEffect;

        transform.position = new Vector3(startPos + moveAmount, transform.position.y, transform.position.z);

        if (distance > startPos + length)
        {
            startPos += length;
        }
        else if (distance < startPos - length)
        {
            startPos -= length;
        }
    }
}
