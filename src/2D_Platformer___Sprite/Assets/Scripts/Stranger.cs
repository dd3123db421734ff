/*
 * Serializable data edited in the Inspector: a Stranger holds a sprite, an array of questions and
 * three finish texts, and each Question holds Answer entries flagged as correct or not.
 * questionNumber is hidden from the Inspector and starts at zero.
 */
using UnityEngine;

[System.Serializable]
public class Stranger {

    public string name;
    public Sprite sprite;
    public Question[] questions;
    [SerializeField]
    [Multiline]
    public string goodFinishText, averageFinishText, badFinishText;
	public bool randomiseOrder = false;
    [HideInInspector]
    public int questionNumber = 0;
}

[System.Serializable]
public class Question
{
    [SerializeField]
    [Multiline]
    public string question;
    public Answer[] answers;
    [HideInInspector]
    public string name = "Question";
}

[System.Serializable]
public class Answer
{
    [SerializeField]
    [Multiline]
    public string answer;
    public bool correctAnswer = false;
    [HideInInspector]
    public string name = "Answer";
}
