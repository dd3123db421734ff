/*
 * Each frame, scales the sleep, food, happiness and education bars along x in proportion to the
 * player's Tiredness, Hunger, Sadness and Education out of 100, and scales the education-limit
 * marker the same way. It also shows a letter grade for the last exam result, or "..." before any
 * exam, and a projected grade from current Education, both through calcGrade.
 */
using UnityEngine;

public class Statistics : MonoBehaviour
{
    [SerializeField]
    private Transform educationBar;

    [SerializeField]
    private Transform educationLimit;

    [SerializeField]
    private Transform sleepBar;

    [SerializeField]
    private Transform foodBar;

    [SerializeField]
    private Transform happinessBar;

    [SerializeField]
    private TextMesh lastResult;

    [SerializeField]
    private TextMesh projectedGrade;

    private float initScale;

    private void Start()
    {
        // The sleep bar's starting x scale is taken as the full-size scale for every bar and
        // marker, so all of them should share that scale in the scene.
        initScale = sleepBar.localScale.x;
    }

    private void Update()
    {
        // A stat of 100 gives the full scale: Tiredness 50 with initScale 2 gives an x scale of 1.
        // The y and z scales are reset to initScale each frame.
        float scale = TamControl.Stats.Tiredness / 100f * initScale;
        sleepBar.localScale = new Vector3(scale,
                                          initScale,
                                          initScale);

        scale = TamControl.Stats.Hunger / 100f * initScale;
        foodBar.localScale = new Vector3(scale,
                                         initScale,
                                         initScale);

        scale = TamControl.Stats.Sadness / 100f * initScale;
        happinessBar.localScale = new Vector3(scale,
                                              initScale,
                                              initScale);

        scale = TamControl.Stats.Education / 100f * initScale;
        educationBar.localScale = new Vector3(scale,
                                              initScale,
                                              initScale);

        scale = TamControl.Stats.EducationLimit / 100f * initScale;

        // Unlike the bars, the limit marker keeps its own current y scale and only its x and z are
        // set.
        educationLimit.localScale = new Vector3(scale,
                                                educationLimit.localScale.y,
                                                initScale);

        if (TamControl.Events.ExamsTaken > 0)
        {
            // Read only once ExamsTaken is positive, so no last result is requested before any
            // exam.
            lastResult.text = calcGrade(TamControl.Events.GetLastExamResult());
        }
        else
        {
            lastResult.text = "...";
        }

        // Uses current Education directly: 65 gives "B", being below 67.5 but at least 62.5.
        projectedGrade.text = calcGrade(TamControl.Stats.Education);
    }
    /// <summary>
    /// Convert the given value into a letter grade.
    /// </summary>
    /// <param name="mark">Value to convert.</param>
    /// <returns>Letter grade.</returns>
    private string calcGrade(float mark)
    {
        // Thresholds are tested from highest to lowest and the first match wins. Each letter spans
        // 10 points split 2.5 plus, 5 plain and 2.5 minus (A- from 70, A from 72.5, A+ from 77.5),
        // and anything below 40 is "FAIL".
        if (mark >= 77.5)
        {
            return "A+";
        }

        if (mark >= 72.5)
        {
            return "A";
        }

        if (mark >= 70)
        {
            return "A-";
        }

        if (mark >= 67.5)
        {
            return "B+";
        }

        if (mark >= 62.5)
        {
            return "B";
        }

        if (mark >= 60)
        {
            return "B-";
        }

        if (mark >= 57.5)
        {
            return "C+";
        }

        if (mark >= 52.5)
        {
            return "C";
        }

        if (mark >= 50)
        {
            return "C-";
        }

        if (mark >= 47.5)
        {
            return "D+";
        }

        if (mark >= 42.5)
        {
            return "D";
        }

        if (mark >= 40)
        {
            return "D-";
        }

        return "FAIL";
    }
}
