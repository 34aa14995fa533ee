/*
 * Random picks and 2D bound helpers for the battle code. Chances are fractions from 0 to 1.
 * The four edge offsets of the bound helpers are added to the low x, high x, low y and high y edge
 * in that order, so (1, -1, 1, -1) shrinks a bound by 1 on every side.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelraNor.Util
{
    public static class MathUtils
    {
        /// <summary>
        /// True with the given chance: 0 (or less) never, 1 (or more) always.
        /// </summary>
        public static bool RandomBoolean(float chance = 0.5f)
        {
            if (chance <= 0f)
            {
                return false;
            }

            if (chance >= 1f)
            {
                return true;
            }

            return Random.Range(0f, 1f) < chance;
        }

        /// <summary>
        /// 1 with the given chance, else -1.
        /// </summary>
        public static float RandomSign(float chance)
        {
            return RandomBoolean(chance) ? 1f : -1f;
        }

        /// <summary>
        /// Picks an index with a probability proportional to its weight, so { 1, 4, 3, 2 } gives
        /// index 1 four times in ten. With normalized set the weights are taken as chances out of
        /// 1 and a roll past their sum gives the last index. When no weight is above zero every
        /// index is equally likely; an empty collection gives -1.
        /// </summary>
        public static int RandomCollectionIndexByChance(float[] chances, bool normalized = false)
        {
            return PickIndex(chances, normalized);
        }

        public static int RandomCollectionIndexByChance(List<float> chances, bool normalized = false)
        {
            return PickIndex(chances, normalized);
        }

        private static int PickIndex(IList<float> chances, bool normalized)
        {
            if (chances == null || chances.Count == 0)
            {
                return -1;
            }

            float total = 0f;
            for (int i = 0; i < chances.Count; i++)
            {
                if (chances[i] > 0f)
                {
                    total += chances[i];
                }
            }

            if (total <= 0f)
            {
                return Random.Range(0, chances.Count);
            }

            float roll = Random.Range(0f, normalized ? 1f : total);
            float sum = 0f;
            int last = -1;
            for (int i = 0; i < chances.Count; i++)
            {
                if (chances[i] <= 0f)
                {
                    continue;
                }

                last = i;
                sum += chances[i];
                if (roll < sum)
                {
                    return i;
                }
            }

            // Only a roll of exactly the total (or past it when normalized) gets here.
            return normalized ? chances.Count - 1 : last;
        }

        /// <summary>
        /// Fills result with values drawn from domain without repeats (as many as both hold) and
        /// returns result. The order of domain is shuffled in the process.
        /// </summary>
        public static int[] RandomDistinctNumberNonAlloc(int[] domain, int[] result)
        {
            if (domain == null || result == null)
            {
                return result;
            }

            int count = System.Math.Min(domain.Length, result.Length);
            for (int i = 0; i < count; i++)
            {
                int j = Random.Range(i, domain.Length);
                int tmp = domain[i];
                domain[i] = domain[j];
                domain[j] = tmp;
                result[i] = domain[i];
            }

            return result;
        }

        public static Vector3 RandomPointInBound2D(Bound2D bound)
        {
            return RandomPointInBound2D(bound, 0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// A random point of the bound after the edge offsets, with z 0.
        /// </summary>
        public static Vector3 RandomPointInBound2D(Bound2D bound, float xLowOffset, float xHighOffset, float yLowOffset, float yHighOffset)
        {
            float x = Random.Range(bound.XLow + xLowOffset, bound.XHigh + xHighOffset);
            float y = Random.Range(bound.YLow + yLowOffset, bound.YHigh + yHighOffset);
            return new Vector3(x, y, 0f);
        }

        public static Vector3 Bound2D(Vector3 position, Bound2D bound)
        {
            return Bound2D(position, bound, 0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// The position moved to the nearest point of the bound after the edge offsets; z is
        /// kept. A position inside comes back unchanged.
        /// </summary>
        public static Vector3 Bound2D(Vector3 position, Bound2D bound, float xLowOffset, float xHighOffset, float yLowOffset, float yHighOffset)
        {
            if (bound == null)
            {
                return position;
            }

            position.x = Clamp(position.x, bound.XLow + xLowOffset, bound.XHigh + xHighOffset);
            position.y = Clamp(position.y, bound.YLow + yLowOffset, bound.YHigh + yHighOffset);
            return position;
        }

        /// <summary>
        /// A random point of the ring around center between the two radii (evenly spread over its
        /// area), with the z of center.
        /// </summary>
        public static Vector3 RandomInsideCircle(Vector3 center, float radiusInner, float radiusOuter)
        {
            float angle = Random.Range(0f, 2f * (float) System.Math.PI);
            float inner = radiusInner * radiusInner;
            float outer = radiusOuter * radiusOuter;
            float radius = (float) System.Math.Sqrt(Random.Range(System.Math.Min(inner, outer), System.Math.Max(inner, outer)));
            center.x += (float) System.Math.Cos(angle) * radius;
            center.y += (float) System.Math.Sin(angle) * radius;
            return center;
        }

        /// <summary>
        /// The direction turned by angle degrees around axis (counter-clockwise seen from the tip
        /// of the axis, so around Vector3.forward it turns on the x/y plane).
        /// </summary>
        public static Vector3 AddNoiseDirectionVector(this Vector3 direction, Vector3 axis, float angle)
        {
            float length = (float) System.Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (length <= 0f)
            {
                return direction;
            }

            float kx = axis.x / length;
            float ky = axis.y / length;
            float kz = axis.z / length;
            double rad = angle * System.Math.PI / 180.0;
            float cos = (float) System.Math.Cos(rad);
            float sin = (float) System.Math.Sin(rad);
            float dot = kx * direction.x + ky * direction.y + kz * direction.z;
            // Rodrigues: v cos + (k x v) sin + k (k . v)(1 - cos)
            float cx = ky * direction.z - kz * direction.y;
            float cy = kz * direction.x - kx * direction.z;
            float cz = kx * direction.y - ky * direction.x;
            return new Vector3(
                direction.x * cos + cx * sin + kx * dot * (1f - cos),
                direction.y * cos + cy * sin + ky * dot * (1f - cos),
                direction.z * cos + cz * sin + kz * dot * (1f - cos));
        }

        private static float Clamp(float value, float min, float max)
        {
            // With edges crossed by the offsets the low edge wins.
            if (value > max)
            {
                value = max;
            }

            if (value < min)
            {
                value = min;
            }

            return value;
        }
    }
}
