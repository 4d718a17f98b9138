using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives every Animator below its object at once (parameters, playback rate, state changes) and
/// tells listeners when the first Animator's state changes. Works when added at run time.
/// </summary>
public class MAnimationController : MonoBehaviour
{
    static readonly int WORKING_BOOL_HASH_ID = StringToHash("Working");
    static readonly int COMPLETED_BOOL_HASH_ID = StringToHash("Completed");

    Animator[] maAnimators;
    List<Action<int, int>> mStateChangedListeners = new List<Action<int, int>>();
    int miLastStateHash;

    public static int StringToHash(string name)
    {
        return Animator.StringToHash(name);
    }

    // Finds the controller on or below the object; one is added beside the first Animator found
    // when there is none yet. Null when the object has no Animator.
    public static MAnimationController GetAnimationController(GameObject go)
    {
        if (go == null)
        {
            return null;
        }
        MAnimationController controller = go.GetComponentInChildren<MAnimationController>();
        if (controller == null)
        {
            Animator animator = go.GetComponentInChildren<Animator>();
            if (animator != null)
            {
                controller = animator.gameObject.AddComponent<MAnimationController>();
            }
        }
        return controller;
    }

    public static void AnimateAsset(GameObject go, string stateName, bool forceRestart)
    {
        MAnimationController controller = GetAnimationController(go);
        if (controller != null)
        {
            controller.Play(StringToHash(stateName), forceRestart, 0.0f);
        }
    }

    Animator[] Animators
    {
        get
        {
            if (maAnimators == null)
            {
                maAnimators = GetComponentsInChildren<Animator>();
            }
            return maAnimators;
        }
    }

    public void SetBool(int hash, bool value)
    {
        foreach (Animator animator in Animators) animator.SetBool(hash, value);
    }

    public void SetFloat(int hash, float value)
    {
        foreach (Animator animator in Animators) animator.SetFloat(hash, value);
    }

    public void SetInt(int hash, int value)
    {
        foreach (Animator animator in Animators) animator.SetInteger(hash, value);
    }

    public void SetWorking(bool working)
    {
        SetBool(WORKING_BOOL_HASH_ID, working);
    }

    public void SetCompleted()
    {
        SetBool(COMPLETED_BOOL_HASH_ID, true);
    }

    public void SetAnimationRate(float rate)
    {
        foreach (Animator animator in Animators) animator.speed = rate;
    }

    // crossFade: the blend time as a fraction of the state's length (0 switches at once).
    // Without forceRestart, a state that is already playing goes on from where it is.
    public void Play(int stateHash, bool forceRestart, float crossFade)
    {
        foreach (Animator animator in Animators)
        {
            if (!forceRestart && animator.GetCurrentAnimatorStateInfo(0).shortNameHash == stateHash)
            {
                continue;
            }
            if (crossFade > 0.0f)
            {
                animator.CrossFade(stateHash, crossFade);
            }
            else
            {
                animator.Play(stateHash, 0, 0.0f);
            }
        }
    }

    public int GetCurrentStateHash()
    {
        Animator[] animators = Animators;
        return (animators.Length > 0) ? animators[0].GetCurrentAnimatorStateInfo(0).shortNameHash : 0;
    }

    // The listener gets (old state hash, new state hash).
    public void AddStateChangedListener(Action<int, int> listener)
    {
        mStateChangedListeners.Add(listener);
    }

    void Update()
    {
        int stateHash = GetCurrentStateHash();
        if (stateHash != miLastStateHash)
        {
            int oldStateHash = miLastStateHash;
            miLastStateHash = stateHash;
            foreach (Action<int, int> listener in mStateChangedListeners)
            {
                listener(oldStateHash, stateHash);
            }
        }
    }
}
