/*
 * Connects the Supersonic SDK's rewarded video and offer wall to the star currency. Start
 * initialises the SDK with this app ID and the device ID as user ID and looks up the StarManager.
 * The credit events subscribed in OnEnable then add a fixed, configured number of stars per
 * credited rewarded video or offer-wall completion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VELVADOR
{
    public class SuperSonicBehaviour : MonoBehaviour
    {
        public string SupersonicID = string.Empty;
        private StarManager StarManager;
        public int CreditsToGiveForOfferWall;
        public int CreditsToGiveForFreeVideo;
        private Dictionary<string, object> additionalParameters = new Dictionary<string, object>();

        private void Start()
        {
            Supersonic.init();
            Supersonic.initRewardedVideo(SupersonicID, SystemInfo.deviceUniqueIdentifier);
            // This parameter set is passed to every offer-wall request made through ShowOfferWall.
            additionalParameters.Add("useClientSideCallbacks", "true");

            StarManager = VELVADOR.StarManager.GetInstance();
        }

        private void OnEnable()
        {
            // Subscribed in OnEnable, which runs before Start, so a credit arriving before Start
            // has looked up the StarManager is dropped by the null checks.
            SupersonicEvents.onOWAdCreditedEvent += onOWAdCreditedEvent;
            SupersonicEvents.onRVAdCreditedEvent += onRVAdCreditedEvent;
        }
        private void OnDisable()
        {
            SupersonicEvents.onOWAdCreditedEvent -= onOWAdCreditedEvent;
            SupersonicEvents.onRVAdCreditedEvent -= onRVAdCreditedEvent;
        }

        /// <summary>
        /// The SDK's credited amount is ignored; each credited video adds CreditsToGiveForFreeVideo
        /// stars.
        /// </summary>
        private void onRVAdCreditedEvent( int obj )
        {
            if ( StarManager != null ) {
                StarManager.Stars += CreditsToGiveForFreeVideo;
            }
        }

        private void onOWAdCreditedEvent( Dictionary<string, object> obj )
        {
            if ( StarManager != null ) {
                StarManager.Stars += CreditsToGiveForOfferWall;
            }

        }

        public void ShowRewardedVideo()
        {
            Supersonic.showRewardedVideo();
        }

        public void ShowOfferWall()
        {
            Supersonic.showOfferWall(SupersonicID, SystemInfo.deviceUniqueIdentifier, additionalParameters);
        }
    }
}
