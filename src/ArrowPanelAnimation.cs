using UnityEngine;

public class ArrowPanelAnimation : MonoBehaviour 
{
	/// <summary>
    /// If true, the arrow animation starts to play
    /// </summary>
    public bool StartAnimation;
    /// <summary>
    /// Enter the Direction of the arrows
    /// True => Left
    /// False => Right
    /// </summary>
    public bool ToLeft;
    /// <summary>
    /// current horizontal texture offset
    /// </summary>
    public float offset;
    /// <summary>
    /// speed of the animation between the frames
    /// </summary>
    public float AnimationSpeed = 1f;

    /// <summary>
    /// The Animation
    /// </summary>
    void FixedUpdate()
    {
        // play Animation
        if (StartAnimation)
        {
            // Derived from total elapsed time and kept below 10, e.g. speed 0.5 at 24 s gives 2, or
            // -2 toward the left.
            offset = Time.time * AnimationSpeed % 10; // scale time by the animation-speed
            if (ToLeft) // direction to Left
                offset *= -1; // multiply offset by -1; => axis-direction is backwards
            // set Texture
            GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, GetComponent<Renderer>().material.mainTextureOffset.y);
			// if the texture outside the space
            if(offset >= 10 || offset <= -10)
                offset = 0; // reset offset to 0
        }
    }
}
