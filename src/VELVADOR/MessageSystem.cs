/*
 * Shows a one-line message on a UI Text by fading it in, holding it, then fading it out.
 * ShowMessage sets the text, stops whatever animation is running and starts Animate. Animate
 * chains Show, Delay and Hide, and each waits for the one before it to finish. Show and Hide can
 * first wait through an optional delay. Before any message is shown, Instantiation builds the two
 * target colours from the text's material and makes the text invisible at once.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace VELVADOR
{
	
	public class MessageSystem : MonoBehaviour
	{
		private static MessageSystem instance;
		
		public bool DEBUG;
		
		public bool FadeInDelay;
		public bool FadeOutDelay;
		public float FadeInDelayTime;
		public float FadeOutDelayTime;
		
		public float StayTime;
		public float FadeInTime;
		public float FadeOutTime;
		
		public Text MessageText;
		/// <summary>
		/// Set to true by CheckForObjects only when MessageText is assigned in the inspector.
		/// </summary>
		private bool isEnabled;  // To avoid weird stuff when the Object wasn't initialised!
		
		private Color fadedInColor;
		private Color fadedOutColor;
		private Color startColor;

		private void Awake ()
		{
			instance = this;
		}
		
		private void Start ()
		{
			Instantiation();
		}
		
		public void Instantiation ()
		{
			// The colours must be set up before Reset, because Reset fades to fadedOutColor.
			CheckForObjects();
			SetupColors();
			
			Reset();
		}
		
		private void CheckForObjects ()
		{
			if (MessageText != null)
			{
				isEnabled = true;
			}
		}
		
		// Fade out faster then anybody else (RESET)
		private void Reset ()
		{
			// A duration of 0 makes the text transparent straight away, so nothing shows until the
			// first message.
			MessageText.CrossFadeColor(fadedOutColor, 0F, true, true);
		}
		
		private void SetupColors ()
		{
			// Both targets keep the material's RGB. Only the alpha differs, with the start alpha
			// for shown and 0 for hidden.
			startColor = MessageText.material.color;
			// Setup fadedIn
			fadedInColor = startColor;
			// Setup fadedOut
			fadedOutColor = new Color(startColor.r, startColor.g, startColor.b, 0F);
		}
		
		// Show the TextValue with a fade in effect
		private IEnumerator Show (float animateTime)
		{
			if (DEBUG == true)
				Debug.Log("@Show - START: " + Time.time);
			
			if (FadeInDelay == true)
			{
				if (DEBUG == true)
					Debug.Log("@Show - DELAY - START: " + Time.time);
				
				yield return StartCoroutine(Delay(FadeInDelayTime));

				if (DEBUG == true)
					Debug.Log("@Show - DELAY - END: " + Time.time);
			}
			
			if (DEBUG == true)
				Debug.Log("@Show CrossFadeColor: " + Time.time);
			
			// CrossFadeColor is told to ignore the time scale, but the wait loops below count
			// Time.deltaTime. While Time.timeScale is 0 the fade still runs, but the waits do not
			// finish.
			MessageText.CrossFadeColor(fadedInColor, animateTime, true, true);
			
			// Counting down animateTime keeps this coroutine alive until the fade is done, so
			// Animate only starts the stay delay after the text is fully visible.
			float at = animateTime;
			while (at > 0F)
			{
				at -= Time.deltaTime;
				yield return null;
			}
			
			if (DEBUG == true)
				Debug.Log("@Show - END: " + Time.time);
		}
		
		// Delay the ShowCoroutine
		private IEnumerator Delay (float time)
		{
			if (this.DEBUG == true)
				Debug.Log("@Delay - START: " + Time.time);
		
			// The delay is counted in frames, subtracting each frame's deltaTime. A time of 0 or
			// less finishes without waiting a frame.
			float t = time;
			while (t > 0F)
			{
				t -= Time.deltaTime;
				yield return null;
			}
			
			if (this.DEBUG == true)
				Debug.Log("@Delay - END: " + Time.time);
		}
		
		// Hide the TextValue with a fade out effect
		private IEnumerator Hide (float animateTime)
		{
			if (DEBUG == true)
				Debug.Log("@Hide - START: " + Time.time);
			
			if (FadeOutDelay == true)
			{
				if (DEBUG == true)
					Debug.Log("@Hide - DELAY - START: " + Time.time);
				
				yield return StartCoroutine(Delay(FadeOutDelayTime));
				
				if (DEBUG == true)
					Debug.Log("@Hide - DELAY - END: " + Time.time);
			}
			
			if (DEBUG == true)
				Debug.Log("@Hide - CrossFadeColor: " + Time.time);
			
			MessageText.CrossFadeColor(fadedOutColor, animateTime, true, true);
			
			float at = animateTime;
			while (at > 0F)
			{
				at -= Time.deltaTime;
				yield return null;
			}
			
			if (DEBUG == true)
				Debug.Log("@Hide - END: " + Time.time);
		}
		
		// Animate this basicik guys like a boss.
		private IEnumerator Animate ()
		{
			// With no fade delays, FadeInTime 0.5, StayTime 2 and FadeOutTime 0.5 keep a message
			// on screen for about 3 seconds in all.
			yield return StartCoroutine(Show(FadeInTime));
			yield return StartCoroutine(Delay(StayTime));
			yield return StartCoroutine(Hide(FadeOutTime));
		}
		
		public void ShowMessage (string mssg)
		{
			MessageText.text = mssg;
			// StopAllCoroutines also ends the nested Show, Delay and Hide coroutines. A new
			// message restarts the whole cycle, so two animations never overlap.
			StopAnimations();
			StartCoroutine(Animate());
		}
		
		public void StopAnimations ()
		{
			StopAllCoroutines();
		}
		
		public static MessageSystem GetInstance ()
		{
			return instance;
		}
	}
}
