/*
 * Keeps the game's scores in a persistent singleton shared by the targets and the result screens.
 * Targets call RegisterSpawn when they appear and AddScore when they are hit or expire. From these
 * counts it keeps a running score and a hit percentage for currentLevel. SaveBestResult compares
 * the run with the stored bests and writes any improvement to PlayerPrefs. ShowStarRating and
 * UpdateLevelSelectionUI turn percentages into 0 to 3 stars. Awake loads the stored bests; Start
 * then refreshes the level-selection UI and calls ClearAllPlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first ScoreManager to run Awake. Later copies destroy themselves, so this stays
    /// the one kept across scenes.
    /// </summary>
    public static ScoreManager Instance;


    // منفصل scores لكل مستوى
    public int scoreLevel1;
    public int scoreLevel2;
    public int scoreLevel3;
    public int scoreLevel4;
    public int scoreLevel5;


    /// <summary>
    /// Hit percentage, 0 to 100, of the latest run for each level, recomputed on every AddScore.
    /// </summary>
    public float percentageLevel1;
    public float percentageLevel2;
    public float percentageLevel3;
    public float percentageLevel4;
    public float percentageLevel5;

    // أفضل نتائج محفوظة
    public int bestScoreLevel1;
    public int bestScoreLevel2;
    public int bestScoreLevel3;
    public int bestScoreLevel4;
    public int bestScoreLevel5;

    /// <summary>
    /// Stored best percentages for each level, loaded from the keys BestPercent1 to BestPercent5.
    /// </summary>
    public float bestPercentageLevel1;
    public float bestPercentageLevel2;
    public float bestPercentageLevel3;
    public float bestPercentageLevel4;
    public float bestPercentageLevel5;

    // عناصر واجهة اختيار المستوى
    public TMP_Text bestScoreTextLevel1;
    public TMP_Text bestScoreTextLevel2;
    public TMP_Text bestScoreTextLevel3;
    public TMP_Text bestScoreTextLevel4;
    public TMP_Text bestScoreTextLevel5;

    // Ratings
    [Header("Star Rating/Best Score Settings")]
    public string starAppearAnimation = "Star_appear";
    /// <summary>
    /// Star containers on the level-selection screen, one per level; for N stars, their first N
    /// children are shown.
    /// </summary>
    public GameObject starsParentLevel1;
    public GameObject starsParentLevel2;
    public GameObject starsParentLevel3;
    public GameObject starsParentLevel4;
    public GameObject starsParentLevel5;
    // إدارة النتائج
    private int totalObjects;
    /// <summary>
    /// Counts only AddScore calls with positive points, so misses reported with 0 leave it
    /// unchanged.
    /// </summary>
    private int interactedObjects;
    /// <summary>
    /// Run total across all AddScore calls. Unlike scoreLevelN, it is also updated when
    /// currentLevel is outside 1 to 5.
    /// </summary>
    private int currentScore;
    private float currentPercentage;
    /// <summary>
    /// Selects which per-level fields AddScore, SaveBestResult, ResetCurrentProgress and the
    /// getters use. Values outside 1 to 5 match no case.
    /// </summary>
    public int currentLevel = 1;


    void Start()
    {
        UpdateLevelSelectionUI();
        // Erases the keys LoadBestScores read in Awake, zeroes every score field and refreshes the
        // UI again.
        ClearAllPlayerPrefs();

    }


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            // نفصله من أي parent لضمان البقاء
            if (transform.parent != null)
            {
                // DontDestroyOnLoad only works on root objects, so the manager is moved to the
                // scene root first.
                transform.SetParent(null);
            }

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A manager arriving with a newly loaded scene is removed, so the kept one keeps its
            // running counters.
            Destroy(gameObject);
        }

        LoadBestScores(); // تحميل النتائج المحفوظة عند بدء اللعبة
    }
    /// <summary>
    /// Reads the ten BestScoreN and BestPercentN keys. A missing key yields 0, which UpdateLevelUI
    /// treats as no result.
    /// </summary>
    private void LoadBestScores()
    {
        // Level 1
        bestScoreLevel1 = PlayerPrefs.GetInt("BestScore1", 0);
        bestPercentageLevel1 = PlayerPrefs.GetFloat("BestPercent1", 0);

        // Level 2
        bestScoreLevel2 = PlayerPrefs.GetInt("BestScore2", 0);
        bestPercentageLevel2 = PlayerPrefs.GetFloat("BestPercent2", 0);

        // Level 3
        bestScoreLevel3 = PlayerPrefs.GetInt("BestScore3", 0);
        bestPercentageLevel3 = PlayerPrefs.GetFloat("BestPercent3", 0);

        // Level 4
        bestScoreLevel4 = PlayerPrefs.GetInt("BestScore4", 0);
        bestPercentageLevel4 = PlayerPrefs.GetFloat("BestPercent4", 0);

        // Level 5
        bestScoreLevel5 = PlayerPrefs.GetInt("BestScore5", 0);
        bestPercentageLevel5 = PlayerPrefs.GetFloat("BestPercent5", 0);
    }

    /// <summary>
    /// Adds one to the denominator of the hit percentage for each spawned target.
    /// </summary>
    public void RegisterSpawn(int objectMaxScore)
    {
        totalObjects++;
    }

    /// <summary>
    /// Hit targets pass their score_max and expired ones pass 0; both recompute the percentage.
    /// Example: a 50-point hit on level 3 adds 50 to currentScore and to scoreLevel3, and adds one
    /// to interactedObjects.
    /// </summary>
    public void AddScore(int points)
    {
        // حساب الأوبجكت المتفاعلة عندما تكون نقاط البيست أكبر من 0
        if (points > 0)
        {
            interactedObjects++;
        }

        // إضافة النقاط المحسوبة الكاملة

        currentScore += points;


        // تحديث النتائج في السكورمانجر النتائج الشخصيه لكل مستوى
        switch (currentLevel)
        {
            case 1: scoreLevel1 += points; break;
            case 2: scoreLevel2 += points; break;
            case 3: scoreLevel3 += points; break;
            case 4: scoreLevel4 += points; break;
            case 5: scoreLevel5 += points; break;
        }

        UpdatePercentage(); // تحديث النسبة المئوية
    }

    private void UpdatePercentage()
    {
        // الحساب بطريقه تظهر الأرقام الأقل من 1 كالاعشاريه
        if (totalObjects == 0)
        {
            // Avoids division by zero before any target has registered.
            currentPercentage = 0f;
        }
        else
        {
            // Example: 3 hits out of 4 spawns give 75. The float cast keeps a case such as 1 of 3
            // at 33.33 instead of 0.
            currentPercentage = ((float)interactedObjects / totalObjects) * 100f;
        }
        // Only the current level's percentage changes; the other levels keep their last values.
        switch (currentLevel)
        {
            case 1: percentageLevel1 = currentPercentage; break;
            case 2: percentageLevel2 = currentPercentage; break;
            case 3: percentageLevel3 = currentPercentage; break;
            case 4: percentageLevel4 = currentPercentage; break;
            case 5: percentageLevel5 = currentPercentage; break;

        }

    }
    // بتقارن بين البيانات التي في البروبرتيز والداتا الجديده لتحقيقها على البيست سكور

    public void SaveBestResult()
    {
        // The percentage comes from the per-level field, while the score comes from the run total
        // currentScore.
        float totalPercentage = GetLevelPercentage();

        // Score and percentage bests are compared separately, so a run can raise one without the
        // other. Any improvement writes both keys of that level.
        bool scoreUpdated = false;

        // تحديث البيانات لكل مستوى

        switch (currentLevel)
        {
            case 1:
                if (currentScore > bestScoreLevel1)
                {
                    bestScoreLevel1 = currentScore;
                    scoreUpdated = true;
                }
                if (totalPercentage > bestPercentageLevel1)
                {
                    bestPercentageLevel1 = totalPercentage;
                    scoreUpdated = true;
                }
                break;

            case 2:
                if (currentScore > bestScoreLevel2)
                {
                    bestScoreLevel2 = currentScore;
                    scoreUpdated = true;
                }
                if (totalPercentage > bestPercentageLevel2)
                {
                    bestPercentageLevel2 = totalPercentage;
                    scoreUpdated = true;
                }
                break;

            case 3:
                if (currentScore > bestScoreLevel3)
                {
                    bestScoreLevel3 = currentScore;
                    scoreUpdated = true;
                }
                if (totalPercentage > bestPercentageLevel3)
                {
                    bestPercentageLevel3 = totalPercentage;
                    scoreUpdated = true;
                }
                break;

            case 4:
                if (currentScore > bestScoreLevel4)
                {
                    bestScoreLevel4 = currentScore;
                    scoreUpdated = true;
                }
                if (totalPercentage > bestPercentageLevel4)
                {
                    bestPercentageLevel4 = totalPercentage;
                    scoreUpdated = true;
                }
                break;

            case 5:
                if (currentScore > bestScoreLevel5)
                {
                    bestScoreLevel5 = currentScore;
                    scoreUpdated = true;
                }
                if (totalPercentage > bestPercentageLevel5)
                {
                    bestPercentageLevel5 = totalPercentage;
                    scoreUpdated = true;
                }
                break;
        }

        // تحديث الواجهة إذا تم تغيير النتائج
        if (scoreUpdated)
        {
            switch (currentLevel)
            {
                case 1:
                    PlayerPrefs.SetInt("BestScore1", bestScoreLevel1);
                    PlayerPrefs.SetFloat("BestPercent1", bestPercentageLevel1);
                    break;
                case 2:
                    PlayerPrefs.SetInt("BestScore2", bestScoreLevel2);
                    PlayerPrefs.SetFloat("BestPercent2", bestPercentageLevel2);
                    break;
                case 3:
                    PlayerPrefs.SetInt("BestScore3", bestScoreLevel3);
                    PlayerPrefs.SetFloat("BestPercent3", bestPercentageLevel3);
                    break;
                case 4:
                    PlayerPrefs.SetInt("BestScore4", bestScoreLevel4);
                    PlayerPrefs.SetFloat("BestPercent4", bestPercentageLevel4);
                    break;
                case 5:
                    PlayerPrefs.SetInt("BestScore5", bestScoreLevel5);
                    PlayerPrefs.SetFloat("BestPercent5", bestPercentageLevel5);
                    break;
            }

            // Save writes to storage at once; only then is the level-selection UI refreshed with
            // the new bests.
            PlayerPrefs.Save();
            UpdateLevelSelectionUI();
        }
    }

    /// <summary>
    /// Zeroes the run counters and the current level's score and percentage, leaving every best
    /// untouched. Without this call the counters keep accumulating across attempts, so spawns from
    /// an earlier attempt would still count in the percentage.
    /// </summary>
    public void ResetCurrentProgress()
    {
        totalObjects = 0;
        interactedObjects = 0;
        currentScore = 0;
        currentPercentage = 0f;


        // إعادة تعيين النتائج لكل مستوى

        switch (currentLevel)
        {
            case 1:
                scoreLevel1 = 0;
                percentageLevel1 = 0f;
                break;
            case 2:
                scoreLevel2 = 0;
                percentageLevel2 = 0f;
                break;
            case 3:
                scoreLevel3 = 0;
                percentageLevel3 = 0f;
                break;
            case 4:
                scoreLevel4 = 0;
                percentageLevel4 = 0f;
                break;
            case 5:
                scoreLevel5 = 0;
                percentageLevel5 = 0f;
                break;


        }
    }

    // Getters
    public int GetCurrentScore() => currentScore;
    public float GetCurrentPercentage() => currentPercentage;

    // قيم النقاط لكل مستوى من ملف النقلطة
    public int GetBestScore()
    {
        // Levels outside 1 to 5 return 0, here and in the getters below.
        switch (currentLevel)
        {
            case 1: return bestScoreLevel1;
            case 2: return bestScoreLevel2;
            case 3: return bestScoreLevel3;
            case 4: return bestScoreLevel4;
            case 5: return bestScoreLevel5;
            default: return 0;
        }
    }
    public float GetBestPercentage()
    {
        switch (currentLevel)
        {
            case 1: return bestPercentageLevel1;
            case 2: return bestPercentageLevel2;
            case 3: return bestPercentageLevel3;
            case 4: return bestPercentageLevel4;
            case 5: return bestPercentageLevel5;
            default: return 0;
        }
    }


    // الحصول على النتائج للمستوى الحالي
    public int GetLevelScore()
    {
        switch (currentLevel)
        {
            case 1: return scoreLevel1;
            case 2: return scoreLevel2;
            case 3: return scoreLevel3;
            case 4: return scoreLevel4;
            case 5: return scoreLevel5;
            default: return 0;
        }
    }

    public float GetLevelPercentage()
    {
        switch (currentLevel)
        {
            case 1: return percentageLevel1;
            case 2: return percentageLevel2;
            case 3: return percentageLevel3;
            case 4: return percentageLevel4;
            case 5: return percentageLevel5;
            default: return 0f;
        }
    }

    // قيم النجوم لكل مستوى مقارنة من ملف النقلطه
    private int CalculateStarCount(float percentage)
    {
        // The thresholds are inclusive: 80 gives 3 stars, 79.9 gives 2, 40 gives 2, 10 gives 1 and
        // 9.9 gives none.
        if (percentage >= 80) return 3;
        if (percentage >= 40) return 2;
        if (percentage >= 10) return 1;
        return 0;
    }

    public void ShowStarRating()
    {
        // Started as a coroutine on this persistent object, so the reveal keeps running if the
        // calling panel is disabled.
        StartCoroutine(ShowStarsGradually());
    }

    private IEnumerator ShowStarsGradually()
    {
        float percentage = GetLevelPercentage();
        int starsToShow = CalculateStarCount(percentage);

        // Uses the first active object tagged Stars in the loaded scenes, not the per-level
        // starsParent fields.
        GameObject starsParent = GameObject.FindGameObjectWithTag("Stars");
        if (starsParent == null)
        {
            Debug.LogWarning("Stars parent not found.");
            yield break;
        }

        // Example with 2 stars and 3 children: child 0 appears, 0.3 s pause, child 1 appears, 0.3
        // s pause, then child 2 is hidden. When there are more stars than children, only as many
        // as exist are shown.
        for (int i = 0; i < starsParent.transform.childCount; i++)
        {
            GameObject star = starsParent.transform.GetChild(i).gameObject;

            if (i < starsToShow)
            {
                // Activate the star
                star.SetActive(true);

                // Play appear animation, if Animator exists
                Animator animator = star.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.Play(starAppearAnimation, 0, 0f);
                }

                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                star.SetActive(false);
            }
        }
    }


    // لتحديث واجهة اختيار المستوى حسب معلومات الفايبر
    public void UpdateLevelSelectionUI()
    {
        UpdateLevelUI(1, bestScoreTextLevel1, starsParentLevel1, bestScoreLevel1, bestPercentageLevel1);
        UpdateLevelUI(2, bestScoreTextLevel2, starsParentLevel2, bestScoreLevel2, bestPercentageLevel2);
        UpdateLevelUI(3, bestScoreTextLevel3, starsParentLevel3, bestScoreLevel3, bestPercentageLevel3);
        UpdateLevelUI(4, bestScoreTextLevel4, starsParentLevel4, bestScoreLevel4, bestPercentageLevel4);
        UpdateLevelUI(5, bestScoreTextLevel5, starsParentLevel5, bestScoreLevel5, bestPercentageLevel5);
    }



    /// <summary>
    /// Shows one level's best on the selection screen. The log runs before the null check, so
    /// levels with unassigned UI still appear in it.
    /// </summary>
    private void UpdateLevelUI(int level, TMP_Text scoreText, GameObject starsParent, int score, float percentage)
    {
        Debug.Log($"Updating UI for Level {level} - Percentage: {percentage}, Stars: {CalculateStarCount(percentage)}");
        if (scoreText == null || starsParent == null) return;

        // A best of 0 counts as no result, so the label is hidden.
        if (score > 0)
        {
            scoreText.gameObject.SetActive(true);
            scoreText.text = "Best: " + score.ToString();
        }
        else
        {
            scoreText.gameObject.SetActive(false); // إخفاء النص إذا لم تتحقق النتيجة
        }

        int starCount = CalculateStarCount(percentage);


        // ترتيب النجوم من اليسار لليمين

        for (int i = 0; i < starsParent.transform.childCount; i++)
        {
            // Example: a score of 120 with 45 percent gives 2 stars, so children 0 and 1 are
            // active. A score of 0 hides every star, whatever the percentage.
            starsParent.transform.GetChild(i).gameObject.SetActive(
                i < starCount && score > 0
            );
        }
    }
    // حذف جميع القيم من البلاير بريفب
    public void ClearAllPlayerPrefs()
    {
        // مسح جميع المفاتيح
        PlayerPrefs.DeleteAll();

        // حفظ التغييرات ( لضمان دقة القيم)
        PlayerPrefs.Save();

        // لتحديث الواجهة بعد مسح القيم القديمه التي بداخل اللعبة
        bestScoreLevel1 = 0;
        // DeleteAll removes every PlayerPrefs key of the application, not only the ten best-result
        // keys. These fields hold copies read earlier, so they must be zeroed separately.
        bestScoreLevel2 = 0;
        bestScoreLevel3 = 0;
        bestScoreLevel4 = 0;
        bestScoreLevel5 = 0;

        bestPercentageLevel1 = 0f;
        bestPercentageLevel2 = 0f;
        bestPercentageLevel3 = 0f;
        bestPercentageLevel4 = 0f;
        bestPercentageLevel5 = 0f;

        scoreLevel1 = 0;
        scoreLevel2 = 0;
        scoreLevel3 = 0;
        scoreLevel4 = 0;
        scoreLevel5 = 0;

        percentageLevel1 = 0f;
        percentageLevel2 = 0f;
        percentageLevel3 = 0f;
        percentageLevel4 = 0f;
        percentageLevel5 = 0f;

        // The run counters are cleared as well, so the percentage starts again from zero spawns.
        currentScore = 0;
        currentPercentage = 0f;
        totalObjects = 0;
        interactedObjects = 0;



        // Refreshing after zeroing hides every best label and star on the selection screen.
        UpdateLevelSelectionUI();

        Debug.Log("All PlayerPrefs cleared! Game reset to default state.");
    }

}
