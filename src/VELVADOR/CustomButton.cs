/*
 * Drives a nitro button. While NitroEnabled is set and CarNitro is assigned, each frame sets
 * FillImage to the share of nitro left. Pressed and Released switch the car's nitro flag and the
 * touch throttle button together. With NitroEnabled off, all three methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR
{
    public class CustomButton : MonoBehaviour
    {
        public RacingGameKit.Race_Manager RaceManager;
        public Button btn;
        public RacingGameKit.TouchDrive.TouchButton ThrottleBtn;

        public Image FillImage;
        public RGKCar_Nitro CarNitro;


        public float counter;

        public bool NitroEnabled;

        private void Awake()
        {

        }

        // Update is called once per frame
        void Update()
        {
            UpdateNitroButton();
        }

        void UpdateNitroButton()
        {
            if (CarNitro == null || !NitroEnabled)
            {
                return;
            }

            // Example: NitroLeft 25 and NitroLevel 100 give a fill of 0.25.
            FillImage.fillAmount = (CarNitro.NitroLeft / CarNitro.NitroLevel);
        }

        public void Pressed()
        {
            if (!NitroEnabled)
            {
                return;
            }

            // The throttle is pressed only while nitro remains, but the nitro flag is set in
            // either case.
            if (CarNitro.NitroLeft > 0f)
            {
                ThrottleBtn.IsPressed = true;
            }
            CarNitro.pressed = true;
        }

        public void Released()
        {
            if (!NitroEnabled)
            {
                return;
            }

            // Release clears both flags unconditionally, whatever the nitro level.
            ThrottleBtn.IsPressed = false;
            CarNitro.pressed = false;
        }
    }
}
