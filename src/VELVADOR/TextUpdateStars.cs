/*
 * Shows a star result on a Text in four stages once StartAnimation runs. Update rewrites the text
 * every frame from the stage index, while the Animate coroutine moves that index from 0 to 3. Both
 * SetParameters calls must come before StartAnimation, or the stages show zeros.
 */
using UnityEngine;
using System.Collections;

namespace VELVADOR
{
    /// <summary>
    /// Reveals "description stars + count x stars each" in timed steps, as TextUpdate does, ending on the new
    /// star total.
    /// </summary>
    public class TextUpdateStars : MonoBehaviour
    {

        public string DescriptionText;

        public UnityEngine.UI.Text ScoreText;

        public float UpdateTick = 10f;

        private int maxStars;
        private int stars;
        private int counter;
        private int starsToAdd;
        private int index = 0;

        private bool canUpdate = false;


        void Awake()
        {
            if (ScoreText == null)
                ScoreText = GetComponent<UnityEngine.UI.Text>();
        }


        IEnumerator Animate()
        {
            float i = 0;
            while (index < 3)
            {
                // i grows by 10 per second, so the default UpdateTick of 10 makes each stage last
                // about one second; the loop ends at index 3, which leaves the last stage showing.
                i += 10 * Time.deltaTime;

                if (i >= UpdateTick)
                {
                    i = 0;
                    index++;
                }
                yield return null;
            }
        }

        void Update()
        {
            if (canUpdate)
                UpdateText();

        }

        /// <summary>
        /// With 3 of 25 stars, counter 2 and 1 star each, the stages show "3 / 25", then "3 + 2",
        /// then "3 + 2 x 1", then "5 / 25".
        /// </summary>
        void UpdateText()
        {
            if (index == 0)
                ScoreText.text = DescriptionText + " " + stars + " / " + maxStars;
            if (index == 1)
                ScoreText.text = DescriptionText + " " + stars + " + " + counter;
            if (index == 2)
                ScoreText.text = DescriptionText + " " + stars + " + " + counter + " x " + starsToAdd;
            if (index == 3)
                ScoreText.text = DescriptionText + " " + (stars + counter * starsToAdd) + " / " + maxStars;
        }

        public void SetParametersStars(int max, int s)
        {
            maxStars = max;
            stars = s;
        }

        public void SetParametersScore(int c, int starsEach)
        {
            counter = c;
            starsToAdd = starsEach;
        }

        public void StartAnimation()
        {
            canUpdate = true;
            StartCoroutine( Animate() );
        }

    }
}
