/*
 * Holds an achievement's title, description, icon and per-step completion flags, and reports it
 * unlocked once every step flag is set. Instantiation sizes the step array and must run before
 * either UnlockStep overload.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Achievement
{
	[SerializeField] private string title;
	[SerializeField] private string description;
	[SerializeField] private bool unlocked;
	[SerializeField] private int steps;
	[SerializeField] private bool[] stepsUnlocked;

    private int internalCounter = 0;
    public Texture2D Icon;
	
	public string AchievementTitle
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

	public string AchievementDescription
    {
        get
        {
            return description;
        }
        set
        {
            description = value;
        }
    }

	public bool Unlocked
    {
        get
        {
            // Counts the set flags, e.g. 3 of 3 set makes unlocked true; nothing here clears it
            // afterwards.
            int stepCounter = 0;
            for(int i = 0; i < steps; i++)
            {
                if (stepsUnlocked[i])
                    stepCounter++;

                if (stepCounter == steps)
                    unlocked = true;
            }
            return unlocked;
        }
    }

	public int Steps
    {
        get
        {
            return steps;
        }
        set
        {
            steps = value;
        }
    }

	public bool[] StepsUnlocked
    {
        get
        {
            return stepsUnlocked;
        }
    }

	public void Instantiation()
    {
        // A zero or negative step count becomes 1, so the array always has at least one slot.
        if (steps <= 0)
            steps = 1;
        stepsUnlocked = new bool[steps];
    }

    public void UnlockStep()
    {
        // Steps fill in order, and the counter stops moving once all are set.
        stepsUnlocked[internalCounter] = true;
        if (!Unlocked)
            internalCounter++;
    }

    public void UnlockStep(int step)
    {
        // The step number is 1-based: step 2 sets index 1.
        if (step <= steps)
            stepsUnlocked[step - 1] = true;
    }
}
