/*
 * Fills the end-of-level results panel when it becomes active. OnEnable writes the current level's
 * score and best into the two labels, asks ScoreManager to animate the star rating and plays the
 * end particle effect. All values come from ScoreManager.Instance, which must exist when the panel
 * is enabled.
 */
using TMPro;
using UnityEngine;

public class GetScoreFinished : MonoBehaviour
{
    [Header("UI References")]
    public TMP_Text currentScoreText;
    public TMP_Text bestScoreText;
    // Ratings
    // Call star rating when the score UI appears
    public ParticleSystem endParticleSystem;
    private void OnEnable()
    {

        UpdateResultsDisplay();
        // 🔥 إظهار الكانفاس لاعبهارته
        gameObject.SetActive(true);

        // 🔄 تحديث قيم النقاط
        UpdateResultsDisplay();

        // ⭐ تشغيل النجوم
        ScoreManager.Instance.ShowStarRating();
        endParticleSystem.Play();
    }


    public void UpdateResultsDisplay()
    {
        // The level number comes from ScoreManager, so it must be set before this panel is
        // enabled.
        int currentLevel = ScoreManager.Instance.currentLevel;

        // Get current level score
        int currentScore = GetCurrentLevelScore(currentLevel);
        // Example: level 2 with 150 points shows "Level 2 score: 150".
        currentScoreText.text = $"Level {currentLevel} score: {currentScore}";

        // Get best level score
        int bestScore = GetBestLevelScore(currentLevel);

        // The current score is shown as a new best only when it beats the stored best, so 150
        // against 120 gives "Best: 150 (New!)". A tie shows the stored value.
        if (currentScore > bestScore)
        {
            bestScoreText.text = $"Best: {currentScore} (New!)";
        }
        else
        {
            bestScoreText.text = $"Best: {bestScore}";
        }
    }

    // Helper method to get current level score
    private int GetCurrentLevelScore(int level)
    {
        // Levels outside 1 to 5 read as 0, here and in GetBestLevelScore.
        switch (level)
        {
            case 1: return ScoreManager.Instance.scoreLevel1;
            case 2: return ScoreManager.Instance.scoreLevel2;
            case 3: return ScoreManager.Instance.scoreLevel3;
            case 4: return ScoreManager.Instance.scoreLevel4;
            case 5: return ScoreManager.Instance.scoreLevel5;
            default: return 0;
        }
    }

    // Helper method to get best level score
    private int GetBestLevelScore(int level)
    {
        switch (level)
        {
            case 1: return ScoreManager.Instance.bestScoreLevel1;
            case 2: return ScoreManager.Instance.bestScoreLevel2;
            case 3: return ScoreManager.Instance.bestScoreLevel3;
            case 4: return ScoreManager.Instance.bestScoreLevel4;
            case 5: return ScoreManager.Instance.bestScoreLevel5;
            default: return 0;
        }
    }
}
