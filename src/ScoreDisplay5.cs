using UnityEngine;
using TMPro;

/// <summary>
/// Shows the live level 5 score and percentage; it refreshes every frame so the finish panel always
/// shows current values.
/// </summary>
public class ScoreDisplay5 : MonoBehaviour
{
    public TextMeshProUGUI scoreText;        // assign in inspector
    public TextMeshProUGUI percentageText;   // assign in inspector

    void Start()
    {
        // Safety checks
        if (scoreText == null || percentageText == null)
        {
            Debug.LogError("ScoreText or PercentageText is not assigned in the inspector.");
            // Returning here only skips the first refresh; Update still runs each frame and will
            // hit the null text fields.
            return;
        }

        UpdateScoreAndPercentage();
    }

    void Update()
    {
        // For real-time tracking of score and percentage in the finish panel
        UpdateScoreAndPercentage();
    }

    private void UpdateScoreAndPercentage()
    {
        if (ScoreManager.Instance != null)
        {
            // Update the score for the current level
            scoreText.text = ScoreManager.Instance.scoreLevel5.ToString();

            // Update the percentage for the current level
            percentageText.text = ScoreManager.Instance.percentageLevel5.ToString("F2") + " %";
        }
        else
        {
            Debug.LogError("ScoreManager.Instance is null");
        }
    }
}
