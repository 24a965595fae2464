/*
 * Counts currency and level-completion events and, when either count reaches its threshold, resets
 * it and shows one offer button picked at random. Pressing that button starts a Unibill purchase
 * for the matching item and hides the button; the purchase callback allows presses again. The
 * chosen index is shared by the show, press, hide and callback paths, so showing a new offer
 * retargets all of them. Awake stores the last-awakened instance for GetInstance.
 */
using UnityEngine;

namespace VELVADOR
{
    public class SpecialOffer : MonoBehaviour
    {
        private static SpecialOffer instance;
        public bool DEBUG = false;
        //unibill holder
        public UnibillerManager Manager;
        //specialOffer buttons
        public UnityEngine.UI.Button[] OfferBtns;
        //items inside the unibiller item
        public PurchaseItem[] Items;
        public string DeveloperPayload;
        //currency amount to trigger the special offer
        public int CurrencyAmountToTrigger;
        //levels completed amount to trigger the special offer
        public int LevelsCompletedAmountToTrigger;

        public enum OfferTriggerType
        {
            CURRENCY,
            LEVELSCOMPLETED
        }
        /// <summary>
        /// Declared but not read or written anywhere in the class.
        /// </summary>
        private OfferTriggerType offerTriggerType;
        /// <summary>
        /// Press gate for BtnHandler: set in Awake when the button array is assigned and by each
        /// purchase callback, cleared by DisableBtn.
        /// </summary>
        private bool isEnabled = false;
        private int curCurrencyAmount;
        private int curLevelsCompleteAmount;
        /// <summary>
        /// Index into both Items and OfferBtns, so OfferBtns needs at least as many entries as
        /// Items.
        /// </summary>
        private int index;

        void Awake()
        {
            if (OfferBtns != null)
                isEnabled = true;
            instance = this;
        }


        void OnEnable()
        {
            // Removing a newly built delegate in OnDisable still detaches this handler, because
            // delegates compare equal when they share target and method.
            Manager.OnReceivePurchaseState += new UnibillerManager.PurchaseState( onReceivePurchaseState );

        }

        void OnDisable()
        {
            Manager.OnReceivePurchaseState -= new UnibillerManager.PurchaseState( onReceivePurchaseState );
        }


        /// <summary>
        /// Any purchase result, success or not, re-enables presses and disables the Button
        /// component at the current index.
        /// </summary>
        private void onReceivePurchaseState( bool succes, string id )
        {
            if ( DEBUG ) {
                Debug.Log("Purchase with id: " + id + " is succes: " + succes);
            }
            isEnabled = true;
            OfferBtns[index].enabled = false;

        }

        /// <summary>
        /// Each call adds one to the matching counter; for example with CurrencyAmountToTrigger 3
        /// the third currency trigger shows an offer and the count restarts at 0.
        /// </summary>
        public void OfferTrigger( OfferTriggerType type )
        {
            switch ( type ) {
                case OfferTriggerType.CURRENCY:
                    if ( DEBUG ) {
                        Debug.Log("OfferTrigger - Currency");
                    }
                    curCurrencyAmount++;
                    CheckCurrencyCondition();
                    break;
                case OfferTriggerType.LEVELSCOMPLETED:
                    if ( DEBUG ) {
                        Debug.Log("OfferTrigger - LevelsCompleted");
                    }
                    curLevelsCompleteAmount++;
                    CheckLevelsCompleteCondition();
                    break;
            }

        }

        private void CheckCurrencyCondition()
        {
            // Uses >=, so a threshold of 0 or below shows an offer on every trigger.
            if ( curCurrencyAmount >= CurrencyAmountToTrigger ) {
                if ( DEBUG ) {
                    Debug.Log("Currency is above amount: " + CurrencyAmountToTrigger);
                }
                curCurrencyAmount = 0;
                ShowSpecialOffer();
            }
        }

        private void CheckLevelsCompleteCondition()
        {
            if ( curLevelsCompleteAmount >= LevelsCompletedAmountToTrigger ) {
                if ( DEBUG ) {
                    Debug.Log("Levels completed is above amount: " + LevelsCompletedAmountToTrigger);
                }
                curLevelsCompleteAmount = 0;
                ShowSpecialOffer();
            }
        }

        private void ShowSpecialOffer()
        {
            if ( DEBUG ) {
                Debug.Log("Show Special Offer");
            }
            index = ChooseRandomOffer();
            OfferBtns[index].enabled = true;
            OfferBtns[index].gameObject.SetActive(true);
        }


        private int ChooseRandomOffer()
        {
            // The integer overload excludes the upper bound, giving an index from 0 to
            // Items.Length - 1.
            return Random.Range(0, Items.Length);
        }

        /// <summary>
        /// Buys the item matching the displayed offer, then hides the button and blocks further
        /// presses until a purchase callback arrives.
        /// </summary>
        public void BtnHandler()
        {
            if ( !isEnabled )
                return;
            Debug.Log("Index: " + index);
            Debug.Log(Items.Length);
            Unibiller.initiatePurchase(Items[index].ID, DeveloperPayload);
            DisableBtn();


        }

        public void DisableBtn()
        {
            isEnabled = false;
            OfferBtns[index].enabled = false;
            OfferBtns[index].gameObject.SetActive(false);
        }

        public static SpecialOffer GetInstance()
        {
            return instance;
        }
    }
}
