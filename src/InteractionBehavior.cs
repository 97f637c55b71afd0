using UnityEngine;

/// <summary>
/// Plays the interactions of a character (CharacterBehavior_v2) through the animator values "Interaction" (type)
/// and "Interaction2" (number). An interaction lasts interactionTime; if the screenplay waits for it, the waiting
/// interpreter (the ScriptInterpreter or an IndependentSInterpreter) goes on afterwards.
/// </summary>
[AddComponentMenu("Normal/Character/InteractionBehavior")]
public class InteractionBehavior : MonoBehaviour
{
    public float interactionTime = 1.5f;
    public string interactionValue = "Interaction";
    public string interactionNumberValue = "Interaction2";

    private Animator animator;
    private float interactionTimer = -1f;
    private bool resetInterpreter;
    private IndependentSInterpreter scriptInterpreter;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void PlayInteraction(int interactionType, float interactionNumber, bool wait)
    {
        PlayInteraction(interactionType, interactionNumber, wait, null);
    }

    public void PlayInteraction(int interactionType, float interactionNumber, bool wait, IndependentSInterpreter interpreter)
    {
        animator.SetFloat(interactionNumberValue, interactionNumber);
        animator.SetInteger(interactionValue, interactionType);
        resetInterpreter = wait;
        scriptInterpreter = interpreter;
        interactionTimer = interactionTime;
    }

    /// <summary> Starts an interaction that holds until the next one; nothing waits for it. </summary>
    public void PlayInteraction(int interactionType)
    {
        animator.SetInteger(interactionValue, interactionType);
    }

    void Update()
    {
        if (interactionTimer < 0)
        {
            return;
        }
        interactionTimer -= Time.deltaTime;
        if (interactionTimer > 0)
        {
            return;
        }
        interactionTimer = -1f;
        animator.SetInteger(interactionValue, 0);
        animator.SetFloat(interactionNumberValue, 0);
        if (resetInterpreter)
        {
            resetInterpreter = false;
            if (scriptInterpreter == null)
            {
                ScriptInterpreter.interpreterWorkAnimation = true;
            }
            else
            {
                scriptInterpreter.interpreterWork = true;
            }
        }
        if (!ScriptInterpreter.cutsceneIsFromText)
        {
            Data.ChangeGameState(Data.overallGameState);
        }
        ScriptInterpreter.cutsceneIsFromAnimation = false;
    }
}
