using UnityEngine;

/// <summary>
/// Picks random indices either from an AnimationCurve or from an array of weights, and can reject a
/// pick that would extend a run of identical results. Each accepted pick goes to the front of a
/// fixed-length history that IsRepeated checks. A rejected pick makes Get call itself again, and
/// the shared tries counter forces acceptance after twenty checks in a row. The static helpers draw
/// without touching the history or tries.
/// </summary>
public class WeightedRandom
{
    /// <summary>
    /// Recent accepted results, newest at index 0; the array starts filled with zeros, so 0 already
    /// counts as the previous result.
    /// </summary>
    int[] history;
    /// <summary>
    /// Counts IsRepeated calls since the last acceptance and is reset to 0 whenever a value is
    /// accepted.
    /// </summary>
    int tries;
    int maxTries = 20; // protects from infinite loops

    /// <summary>
    /// memory sets the history length, and so how far back IsRepeated can look.
    /// </summary>
    public WeightedRandom(int memory = 10)
    {
        history = new int[memory];
    }

    /// <summary>
    /// Maps a curve sample to an integer from 0 to maxValue: maxValue 4 and a clamped sample of 0.6
    /// give round(2.4) = 2. A negative repeats turns the repeat check off.
    /// </summary>
    public int Get(AnimationCurve curve, int maxValue = 1, int repeats = -1 )
    {
        if (maxValue == 0)
        {
            Debug.LogWarning("WeightedRandom.Get() got maxValue of 0");
            return 0;
        }

        var randomValue = GetInt(curve, maxValue);

        // A retry records its own result.
        if (IsRepeated(randomValue, repeats))
            return Get(curve, maxValue, repeats);

        AddToHistory(randomValue);
        return randomValue;
    }

    /// <summary>
    /// Walks the cumulative weights: with [0.2, 0.5, 0.3] and a draw of 0.6, the draw is not below
    /// 0.2, which leaves 0.4; that is below 0.5, so the result is index 1. Here maxValue only
    /// guards against 0.
    /// </summary>
    public int Get(float[] probabilities, int maxValue = 1, int repeats = -1)
    {
        if (maxValue == 0)
        {
            Debug.LogWarning("WeightedRandom.Get() got maxValue of 0");
            return 0;
        }

        var randomValue = GetFloat(probabilities);
        // The last index is the fallback for a draw equal to the full total, since Random.value
        // can return 1.
        var result = probabilities.Length - 1;

        for (int i = 0; i < probabilities.Length; i++)
        {
            if (randomValue < probabilities[i])
            {
                result = i;
                break;
            }

            randomValue -= probabilities[i];
        }

        // A retry records its own result.
        if (IsRepeated(result, repeats))
            return Get(probabilities, maxValue, repeats);

        AddToHistory(result);
        return result;
    }

    /// <summary>
    /// Rejects value when the last repeats + 1 history entries all equal it: repeats 0 forbids an
    /// immediate repeat, and repeats 2 allows at most two in a row.
    /// </summary>
    public bool IsRepeated(int value, int repeats)
    {
        tries++;

        // The twentieth check in a row accepts the value, which bounds Get's recursion.
        if (tries >= maxTries)
        {
            tries = 0;
            return false;
        }

        if (repeats >= 0 && history != null && history.Length > 0)
        {
            if(repeats == 0)
            {
                if (history[0] == value)
                    return true;
            }
            else if(repeats == 1 && history.Length > 1)
            {
                if (history[0] == value && history[1] == value)
                    return true;
            }
            else if (repeats > 1)
            {
                var repeat = 0;
                // The run counter resets on a mismatch, so it exceeds repeats only when every
                // entry from 0 to repeats matches; with repeats 2, history 5,5,5 and value 5, it
                // counts 3 and rejects.
                for (int i = 0; i < repeats + 1; i++)
                {
                    if (i < history.Length && history[i] == value)
                    {
                        repeat = repeat + 1;
                        Debug.Log("- Value: <color=red>" + value + "</color> is repeated " + repeat + " times, " + repeats + " repeats allowed");
                    }
                    else
                    {
                        repeat = 0;
                        continue;
                    }
                }
                if (repeat > repeats)
                {
                    return true;
                }
            }
        }

        tries = 0;
        return false;
    }

    /// <summary>
    /// Builds a shifted copy: value goes to index 0 and the oldest entry drops off the end.
    /// </summary>
    void AddToHistory(int value)
    {
        var newHistory = new int[history.Length];
        newHistory[0] = value;
        for (int i = 1; i < history.Length; i++)
        {
            newHistory[i] = history[i - 1];
        }
        history = newHistory;
    }

    public static int GetInt(float[] probabilities)
    {
        var randomValue = GetFloat(probabilities);

        for (int i = 0; i < probabilities.Length; i++)
        {
            if (randomValue < probabilities[i])
                return i;

            randomValue -= probabilities[i];
        }

        return probabilities.Length - 1;
    }

    public static int GetInt(AnimationCurve curve, int maxValue = 1)
    {
        return Mathf.RoundToInt(maxValue * GetFloat(curve));
    }

    public static float GetFloat(AnimationCurve curve)
    {
        return (Mathf.Clamp01(curve.Evaluate(Random.value)));
    }

    /// <summary>
    /// Scales Random.value by the weight total, so the weights don't need to sum to 1.
    /// </summary>
    static float GetFloat(float[] probabilities)
    {
        var sum = 0f;

        foreach (var f in probabilities)
        {
            sum += f;
        }

        return Random.value * sum;
    }
}
