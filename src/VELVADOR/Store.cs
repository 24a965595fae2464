/*
 * Store panel that grows from zero to full scale when enabled and shrinks back on Dismiss, then
 * deactivates itself. Purchases go through Unibill and are accepted only after the grow animation
 * finishes and one at a time, with the purchase callback re-allowing presses. Update drives both
 * animations from the animateIn and animateOut flags.
 */
using UnityEngine;

namespace VELVADOR
{
	public class Store : MonoBehaviour
	{
		//unibill holder
		public UnibillerManager Manager;
		//items inside the unibiller item
		public PurchaseItem[] Items;
		public bool DEBUG = false;
		public string DeveloperPayload;
		public float AnimationSpeed;
		private bool isEnabled = false;
		private Transform thisTransform;
		private float min;
		private float max = 1f;
		private bool animateIn = false;
		private bool animateOut = false;
		private Vector3 scale;
		private Vector3 scaleMin = new Vector3(0f, 0f, 0f);
		private Vector3 scaleMax = new Vector3(1f, 1f, 1f);
		private float startTime;
		/// <summary>
		/// Distance from zero scale to unit scale, the square root of 3, about 1.732; it turns
		/// elapsed time times speed into a lerp fraction.
		/// </summary>
		private float journeyLength;

		public GameObject BlurObject;

		void Awake()
		{
			thisTransform = transform;
			thisTransform.localScale = scaleMin;
			BlurObject.SetActive(false);
		}

		void OnEnable()
		{
			Manager.OnReceivePurchaseState += new UnibillerManager.PurchaseState (onReceivePurchaseState);

			// Deactivating at the end of AnimateOut triggers OnDisable, and re-enabling replays
			// this grow animation from the zero scale AnimateOut left behind.
			PlayAnim();
		}

		void OnDisable()
		{
			Manager.OnReceivePurchaseState -= new UnibillerManager.PurchaseState (onReceivePurchaseState);
		}

		private void PlayAnim()
		{
				startTime = Time.time;
				journeyLength = Vector3.Distance(scaleMin, scaleMax);
				animateIn = true;
		}

		private void onReceivePurchaseState (bool succes, string id)
		{
			if (DEBUG) {
				Debug.Log("Purchase with id: " + id + " is succes: " + succes);
			}

			//if we can press again
			isEnabled = true;
		}

		public void BtnHandler(int i)
		{
			// Blocks presses until the grow animation has finished and while a purchase is waiting
			// for its callback.
			if (!isEnabled)
				return;
			
			Unibiller.initiatePurchase(Items[i].ID, string.Empty);
			isEnabled = false;
		}

		public void Dismiss()
		{
			BlurObject.SetActive (false);
			startTime = Time.time;
			animateOut = true;
		}

		void Update()
		{
			if (animateIn)
				AnimateIn ();
			if (animateOut)
				AnimateOut ();
		}

		private void ReadyToUse()
		{
			isEnabled = true;
		}

		private void DontNeedAnymore()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Lerps from the current scale toward full scale with a fraction that grows with time;
		/// since Vector3.Lerp clamps the fraction, the scale is reached by journeyLength /
		/// AnimationSpeed seconds, e.g. about 0.87 s at speed 2.
		/// </summary>
		private void AnimateIn()
		{
			scale = scaleMax;
			
			float distCovered = (Time.time - startTime) * AnimationSpeed;
			float fracJourney = distCovered / journeyLength;

			thisTransform.localScale 
				= Vector3.Lerp (thisTransform.localScale, scale, fracJourney);

			// The blur backdrop appears once the panel reaches 80% of its width, before the
			// animation ends.
			if(thisTransform.localScale.x >= 0.8f)
			{
				BlurObject.SetActive(true);
			}

			// Unity's Vector3 equality is approximate, so this completes when the scale is close
			// to full; only then are purchases allowed.
			if (thisTransform.localScale == scale) {
				animateIn = false;
				ReadyToUse();
			}
		}
		
		private void AnimateOut()
		{
			scale = scaleMin;
			
			// Shrinking uses a tenth of AnimationSpeed, so at speed 2 the fraction reaches 1 only
			// after about 8.7 s.
			float distCovered = (Time.time - startTime) * (AnimationSpeed/10);
			float fracJourney = distCovered / journeyLength;
			
			thisTransform.localScale 
				= Vector3.Lerp (thisTransform.localScale, scale, fracJourney);
			
			
			if (thisTransform.localScale == scale) {
				animateOut = false;
				// The object is switched off half a second after the scale reaches zero.
				Invoke("DontNeedAnymore", 0.5f);
			}
		}
	}
}
