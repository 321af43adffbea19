/*
 * Plain class whose only member is an empty constructor, holding no state.
 */
using UnityEngine;

public class VectorMean 
{
    public VectorMean()
    {
        
    }
}
