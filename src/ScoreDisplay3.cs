using UnityEngine;
using TMPro;

/// <summary>
/// Shows the level's score and completion percentage, refreshed every frame.
/// </summary>
public class ScoreDisplay3 : MonoBehaviour
{
    public TextMeshProUGUI scoreText;           // Ссылка на текстовый объект для отображения счета
    public TextMeshProUGUI percentageText;            // Ссылка на текстовый объект для отображения процента уровня


    void Start()
    {
        // Убедитесь, что текстовый элемент привязан
        if (scoreText == null || percentageText == null)
        {
            Debug.LogError("ScoreText or PercentageText is not assigned in the inspector.");
            return;
        }

        // Обновляем текст с очками и процентом
        UpdateScoreAndPercentage();
    }

    void Update()
    {
        // Постоянно обновляем счет и процент уровня
        UpdateScoreAndPercentage();
    }

    private void UpdateScoreAndPercentage()
    {
        if (ScoreManager.Instance != null)
        {
            // Отображаем текущий счет
            scoreText.text = ScoreManager.Instance.scoreLevel3.ToString();

            // Отображаем процент выполнения уровня
            percentageText.text = ScoreManager.Instance.percentageLevel3.ToString("F2") + " %";
        }
        else
        {
            Debug.LogError("ScoreManager.Instance is null");
        }
    }
}
