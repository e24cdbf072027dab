using UnityEngine;
using TMPro;

/// <summary>
/// Shows level 2 score and percentage from ScoreManager.
/// </summary>
public class ScoreDisplay2 : MonoBehaviour
{
    public TextMeshProUGUI scoreText; // Reference to the UI Text component for the score
    public TextMeshProUGUI percentageText; // Reference to the UI Text component for the percentage

    private void Start()
    {
        // Ensure the text components are assigned
        if (scoreText == null || percentageText == null)
        {
            Debug.LogError("ScoreText or PercentageText is not assigned in the inspector.");
            // Returning here only skips the first refresh; Update still runs and will throw on the
            // null text.
            return;
        }

        // Initialize the score and percentage at the start
        UpdateScoreAndPercentage();
    }

    private void Update()
    {
        // Update the score and percentage display every frame (or whenever needed)
        UpdateScoreAndPercentage();
    }

    private void UpdateScoreAndPercentage()
    {
        if (ScoreManager.Instance != null)
        {
            scoreText.text = ScoreManager.Instance.scoreLevel2.ToString();
            // F2 gives two decimals, e.g. 87.456 shows as "87.46 %".
            percentageText.text = ScoreManager.Instance.percentageLevel2.ToString("F2") + " %"; // 2 decimal places
        }
        else
        {
            // Logged every frame while the instance is missing.
            Debug.LogError("ScoreManager.Instance is null");
        }
    }
}
