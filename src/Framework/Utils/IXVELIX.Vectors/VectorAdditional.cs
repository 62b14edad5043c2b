/*
 * Static helpers that multiply 2D and 3D vectors component by component.
 */
using UnityEngine;

namespace IXVELIX.Vectors
{
    public static class VectorAdditional
    {
        public static Vector2 PairwiseMultiplication(Vector2 v1, Vector2 v2)
        {
            // For example, (2, 3) and (4, 5) give (8, 15).
            return new Vector2(v1.x * v2.x, v1.y * v2.y);
        }

        public static Vector3 PairwiseMultiplication(Vector3 v1, Vector3 v2)
        {
            return new Vector3(v1.x * v2.x, v1.y * v2.y, v1.z * v2.z);
        }
    }
}
