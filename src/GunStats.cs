/*
 * Declares GunStats with no fields or methods.
 */
using UnityEngine;

public class GunStats
{
    
}
