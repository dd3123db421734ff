/*
 * Holds one question in a visitor dialogue tree: its prompt text, a genuine and a fake response
 * with optional images, its child questions, and AND/OR lists of prerequisite questions, all set
 * in the Inspector. SetLegitimatacy copies one response pair into Response and ImageResponse,
 * which the dialogue UI reads when the question is asked. The prerequisite lists and the
 * both-conditions flag are read by Caller to decide whether the question may be shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueBranch : MonoBehaviour
{
    [SerializeField]
    private List<DialogueBranch> andPrerequisiteBranches;

    [SerializeField]
    private List<DialogueBranch> orPrerequisiteBranches;

    [SerializeField]
    private string question;


    [SerializeField]
    private string legitimateResponse;

    [SerializeField]
    private Texture2D legitimateImageResponse;

    [SerializeField]
    private string illegitimateResponse;

    [SerializeField]
    private Texture2D illegitimateImageResponse;

    [SerializeField]
    private List<DialogueBranch> childBranches;

    /// <summary>
    /// When true, both the AND and the OR prerequisites must hold; when false, either non-empty
    /// list is enough.
    /// </summary>
    [SerializeField]
    bool requireBothConditons = true;

    /// <summary>
    /// Shows "..." until SetLegitimatacy runs. It is hidden from the Inspector because its value is
    /// derived.
    /// </summary>
    [HideInInspector]
    public string Response = "...";

    public List<DialogueBranch> ANDPrerequisiteBranches
    {
        get
        {
            return andPrerequisiteBranches;
        }
        private set
        {
            andPrerequisiteBranches = value;
        }
    }

    public List<DialogueBranch> ORPrerequisiteBranches
    {
        get
        {
            return orPrerequisiteBranches;
        }
        private set
        {
            orPrerequisiteBranches = value;
        }
    }

    public bool RequireBothCondition
    {
        get
        {
            return requireBothConditons;
        }
        private set
        {
            requireBothConditons = value;
        }
    }

    public string Question
    {
        get
        {
            return question;
        }
        private set
        {
            question = value;
        }
    }

    /// <summary>
    /// Null until SetLegitimatacy runs, or when the chosen image is unset.
    /// </summary>
    public Texture2D ImageResponse
    {
        get;
        private set;
    }

    public void SetLegitimatacy(bool legimimate)
    {
        if (legimimate == true)
        {
            Response = legitimateResponse;
            ImageResponse = legitimateImageResponse;
        }
        else
        {
            Response = illegitimateResponse;
            ImageResponse = illegitimateImageResponse;
        }
    }

    public List<DialogueBranch> ChildBranches
    {
        get
        {
            return childBranches;
        }
        private set
        {
            childBranches = value;
        }
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
