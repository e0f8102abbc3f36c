/*
 * Shared tables of eight lane positions and rotations, indexed by quadrant value.
 */
using UnityEngine;

public static class QuadrantValues
{
  public static  Vector3[] QuadrantPositions, QuadrantRotations;

    public static void InitializeQuadrantValues()
    {
        QuadrantPositions = new Vector3[8];
        QuadrantRotations = new Vector3[8];
    }

}
