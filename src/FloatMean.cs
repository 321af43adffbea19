/*
 * Keeps a running average of the most recent values: Add holds at most 31 of them, since it trims
 * only once there are more than 30, and GetValue returns their mean, or NaN when empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloatMean 
{
    List<float> floats;

    public FloatMean()
    {
        floats = new List<float>();
    }

	// Add to the array and remove old values
    public void Add(float value)
    {
        if(floats.Count > 30)
            floats.RemoveAt(0);  
            
        floats.Add(value);
    }

    public float GetValue()
    {
        float sum = 0;
        for (int i = 0; i < floats.Count; i++)
            sum += floats[i];

        return sum / floats.Count;
    }

}
