/*
 * Reveals a race-time line with the formatted time and a base score, then a plus or minus bonus,
 * in four timed steps, and adds base plus or minus bonus to the total-score display.
 * SetParametersAndStart stores values and starts the text refresh and step coroutine, while
 * SetParameters plus StartAnimation split that in two. FormatTime converts seconds into the text
 * shown.
 */
using UnityEngine;
using System.Collections;
using VELVADOR;

namespace VELVADOR
{
    public class TextUpdateRaceTime : MonoBehaviour
    {

        public string DescriptionText;

        public UnityEngine.UI.Text ScoreText;

        public float UpdateTick = 10f;

        private int counter;
        private int scoreToAdd;
        private int tempScore;

        private int timer;

        private int index = 0;

        private bool canUpdate = false;
        /// <summary>
        /// Sign of the bonus: true adds counter to scoreToAdd, false subtracts it.
        /// </summary>
        private bool add = false;
        public TotalScoreUpdate TotalScoreUpdate;

        void Awake()
        {
            if (ScoreText == null)
                ScoreText = GetComponent<UnityEngine.UI.Text>();
        }


        /// <summary>
        /// The timer grows by 10 per second, so with UpdateTick 10 each step takes about a second.
        /// At index 4 one total is added: base 500 with counter 200 adds 700 when add is true and
        /// 300 when false.
        /// </summary>
        IEnumerator Animate()
        {
            float i = 0;
            while (index < 4)
            {
                i += 10 * Time.deltaTime;

                if (i == 0)
                {
                    canUpdate = true;
                }
                else if (i >= UpdateTick)
                {
                    i = 0;
                    index++;
                }
                yield return null;
            }
            tempScore = add ? scoreToAdd + counter : scoreToAdd - counter;
            TotalScoreUpdate.AddScore( tempScore );
        }

        void Update()
        {
            if (canUpdate)
                UpdateText();

        }

        /// <summary>
        /// The time is always formatted without a fraction; after the last step index is 4, so the
        /// step-3 text remains.
        /// </summary>
        void UpdateText()
        {
            if (index == 0)
                ScoreText.text = DescriptionText + " " + FormatTime( timer, false, 2f ) + ": " + 0;
            if (index == 1)
                ScoreText.text = DescriptionText + " " + FormatTime( timer, false, 2f ) + ": " + scoreToAdd;
            if (index == 2)
                if ( add )
                    ScoreText.text = DescriptionText + " " + FormatTime( timer, false, 2f ) + ": " + scoreToAdd + " + ";
                else
                    ScoreText.text = DescriptionText + " " + FormatTime( timer, false, 2f ) + ": " + scoreToAdd + " - ";
            if (index == 3)
                    if(add)
                    ScoreText.text = DescriptionText + " " + FormatTime( timer, false, 2f ) + ": " + scoreToAdd + " + " + counter;
                    else
                    ScoreText.text = DescriptionText + " " + FormatTime( timer, false, 2f ) + ": " + scoreToAdd + " - " + counter;
        }

        public void SetParametersAndStart(int c, int score, int time, bool a)
        {
            counter = c;
            scoreToAdd = score;
            timer = time;
            canUpdate = true;
            add = a;
            StartCoroutine( Animate() );

        }

        public void SetParameters(int c, int score, int time, bool a)
        {
            counter = c;
            timer = time;
            add = a;
            scoreToAdd = score;

        }

        public void StartAnimation()
        {
            canUpdate = true;
            StartCoroutine( Animate() );
        }

        /// <summary>
        /// Zero or negative input returns a placeholder, "00:00" without fraction. Only the
        /// TimeSpan minutes and seconds are read, so hours drop out: 3700 s gives 1 min 40 s.
        /// </summary>
        public string FormatTime( float TimeValue, bool ShowFraction, float FractionDecimals )
        {
            string TimeStr = "00:00:00";
            if ( !ShowFraction ) {
                TimeStr = "00:00";
            }

            if ( TimeValue > 0 ) {
                System.TimeSpan ts = System.TimeSpan.FromSeconds( TimeValue );
                float mins = ts.Minutes;
                float secs = ts.Seconds;
                // Hundredths of a second: 12.345 gives 1234.5 % 100 = 34.5; values of 99 or more
                // are shown as 0.
                float fraction = (TimeValue * 100) % 100;
                if ( fraction >= 99f ) {
                    fraction = 0f;
                }

                if ( ShowFraction ) {
                    if ( FractionDecimals == 2 ) {
                        TimeStr = string.Format( "{0:00}:{1:00}.{2:00}", mins, secs, fraction );
                    } else {
                        TimeStr = string.Format( "{0:00}:{1:00}.{2:0}", mins, secs, fraction );
                    }
                } else {
                    // Without a fraction minutes and seconds are joined by a dot, so 95 seconds
                    // prints "01.35".
                    TimeStr = string.Format( "{0:00}.{1:00}", mins, secs );
                }
            }
            return TimeStr;
        }


    }
}
