/*
 * Keeps a running total: each AddScore adds to it and rewrites the Text at once, so 300 then 200
 * with "Total:" shows "Total: 500". Awake takes the Text from the same object if none is set.
 */
using UnityEngine;

namespace VELVADOR
{
    /// <summary>
    /// Adds up the summary's scores and shows the total.
    /// </summary>
    public class TotalScoreUpdate : MonoBehaviour
    {
        public string DescriptionText;

        public UnityEngine.UI.Text ScoreText;

        private int totalScore;

        void Awake()
        {
            if (ScoreText == null)
                ScoreText = GetComponent<UnityEngine.UI.Text>();
        }

        public void AddScore(int score)
        {
            totalScore += score;
            ScoreText.text = DescriptionText + " " + totalScore;
        }
    }
}
