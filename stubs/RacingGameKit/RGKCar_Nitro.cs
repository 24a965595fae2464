// Stand-in for the Racing Game Kit's nitro (not the kit itself): nitro drains while pressed and enabled, never below 0.
using RacingGameKit;
using UnityEngine;

public class RGKCar_Nitro : MonoBehaviour
{
    public bool NitroEnable;
    public float NitroLevel = 100f;
    public float NitroLeft = 100f;
    public float NitroPerSecond = 20f;
    public bool pressed;
    private Race_Camera raceCamera;

    public void SetCamera(Race_Camera camera)
    {
        raceCamera = camera;
    }

    private void Update()
    {
        if (NitroEnable && pressed)
            NitroLeft = System.Math.Max(0f, NitroLeft - NitroPerSecond * Time.deltaTime);
    }
}
