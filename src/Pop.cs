/*
 * While StartAnimation is set, steps a renderer's horizontal texture offset by 0.125 each time a
 * countdown expires.
 */
using UnityEngine;

public class Pop : MonoBehaviour 
{
    public bool StartAnimation;
    public bool ToLeft;
    public float offset;
    public float AnimationSpeed = 1f;
    public float intTimer = 1f;

    void Update()
    {
        if(StartAnimation)
        {
            intTimer -= Time.deltaTime;

            if (intTimer <= 0f)
            {
                // The first step waits for intTimer's starting value, and each later step waits
                // AnimationSpeed seconds.
                intTimer = AnimationSpeed;
                offset += 0.125f;
                GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, GetComponent<Renderer>().material.mainTextureOffset.y);
            }
        }
    }
}
