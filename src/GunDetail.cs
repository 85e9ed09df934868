/*
 * Inspector data for a gun: its GunTypes value and the Transforms that mark where shots leave.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunDetail : MonoBehaviour
{
    public GunTypes gunType;
    public List<Transform> shotPoints;
}
