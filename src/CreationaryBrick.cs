using UnityEngine;

/// <summary>
/// class that sits just on top of a transform to track
///
/// a bunch of information releated to it.
/// </summary>
public class CreationaryBrick : System.IComparable
{
    public Vector3 finalPosition;
    public Vector3 startPosition;
    public Vector3 fallenPosition;
    public Quaternion fallenRotation;
    public Quaternion normalRotation;

    public Transform transform;

    public float timeStamp;

    /// <summary>
    /// Create a new instance.
    /// </summary>
    public CreationaryBrick(Transform _transform, Vector3 _finalPosition)
    {
        transform = _transform;
        normalRotation = transform.localRotation;
        finalPosition = _finalPosition;
    }

    /// <summary>
    /// Orders bricks by final height, lowest first; bricks at equal height compare as zero, so
    /// their relative order is not fixed by this comparison.
    /// </summary>
    public int CompareTo(object obj)
    {
        // The cast throws if obj is not a CreationaryBrick.
        CreationaryBrick brick = (CreationaryBrick)obj;
        
        int diff = 0;
        if (brick.finalPosition.y < finalPosition.y)
            diff = 1;
        else if (brick.finalPosition.y > finalPosition.y)
            diff = -1;
        
        return diff;
    }
}
