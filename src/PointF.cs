/*
 * A mutable pair of float coordinates set in the constructor.
 */
using UnityEngine;

public class PointF {
    public float x;
    public float y;
    
	public PointF(float x, float y) {
        this.x = x;
        this.y = y;
    }
}
