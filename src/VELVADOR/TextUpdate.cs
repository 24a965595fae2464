/*
 * Reveals a "description count x score" line in four timed steps, then adds count times score to
 * the total-score display. SetParametersAndStart stores the values and starts both the per-frame
 * text refresh and the step coroutine; SetParameters plus StartAnimation split that in two.
 */
using UnityEngine;
using System.Collections;
using VELVADOR;

namespace VELVADOR
{
    public class TextUpdate : MonoBehaviour
    {

        public string DescriptionText;

        public UnityEngine.UI.Text ScoreText;
        public TotalScoreUpdate TotalScoreUpdate;

        public float UpdateTick = 10f;

        private int counter;
        private int scoreToAdd;
        private int tempScore;
        private int index = 0;

        private bool canUpdate = false;
        private bool multiplyCounter = false;


        void Awake()
        {
            if (ScoreText == null)
                ScoreText = GetComponent<UnityEngine.UI.Text>();
        }


        /// <summary>
        /// The timer grows by 10 per second, so with UpdateTick 10 the index advances about once a
        /// second and the four steps take about four seconds. When index reaches 4, count times
        /// score is added once, e.g. 3 x 1000 adds 3000.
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
            tempScore = counter * scoreToAdd;
            TotalScoreUpdate.AddScore( tempScore );
        }

        void Update()
        {
            if (canUpdate)
                UpdateText();

        }

        /// <summary>
        /// The index picks how much of the line is shown; after the last step index is 4, which
        /// matches no case, so the step-3 text stays on screen.
        /// </summary>
        void UpdateText()
        {
            if (index == 0) 
                ScoreText.text = DescriptionText + " " + 0;
            if (index == 1)
                ScoreText.text = DescriptionText + " " + counter;
            if (index == 2)
                ScoreText.text = DescriptionText + " " + counter + " x ";
            if (index == 3)
                ScoreText.text = DescriptionText + " " + counter + " x " + scoreToAdd;
        }

        public void SetParametersAndStart(int c, int score)
        {
            counter = c;
            scoreToAdd = score;
            canUpdate = true;
            StartCoroutine( Animate() );
            
        }

        public void SetParameters(int c, int score)
        {
            counter = c;
            scoreToAdd = score;

        }

        public void StartAnimation()
        {
            canUpdate = true;
            StartCoroutine( Animate() );
        }

    }
}
