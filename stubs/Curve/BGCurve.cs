// Stand-in for the BG Curve path asset (BGCurve and BGCurveBaseMath): the curve is straight sections between
// its points, in order, plus one from the last point back to the first when Closed.
using System.Collections.Generic;
using UnityEngine;

namespace Curve
{
    public class BGCurve : MonoBehaviour
    {
        /// <summary>World positions, as set in the inspector.</summary>
        public Vector3[] Points = new Vector3[0];
        public bool Closed;
    }

    public class BGCurveBaseMath
    {
        public enum Fields
        {
            PositionAndTangent
        }

        public class Config
        {
            public Fields Fields;

            public Config(Fields fields) { Fields = fields; }
        }

        public class SectionInfo
        {
            internal Vector3 From, To;
            public float DistanceFromStartToOrigin;
            public float Distance;
        }

        readonly float distance;

        public readonly List<SectionInfo> SectionInfos = new List<SectionInfo>();

        public BGCurveBaseMath(BGCurve curve, Config config)
        {
            Vector3[] points = curve.Points;
            for (int i = 0; i < (curve.Closed ? points.Length : points.Length - 1); i++)
            {
                SectionInfo section = new SectionInfo { From = points[i], To = points[(i + 1) % points.Length], DistanceFromStartToOrigin = distance };
                section.Distance = Vector3.Distance(section.From, section.To);
                distance += section.Distance;
                SectionInfos.Add(section);
            }
        }

        public float GetDistance() => distance;

        /// <summary>The section that holds the distance, which is kept between 0 and the curve's length.</summary>
        public int CalcSectionIndexByDistance(float distance)
        {
            for (int i = 0; i < SectionInfos.Count - 1; i++)
                if (distance <= SectionInfos[i].DistanceFromStartToOrigin + SectionInfos[i].Distance)
                    return i;
            return SectionInfos.Count - 1;
        }

        public Vector3 CalcPositionAndTangentByDistance(float distance, out Vector3 tangent, bool useLocal = false)
        {
            SectionInfo section = SectionInfos[CalcSectionIndexByDistance(distance)];
            tangent = (section.To - section.From).normalized;
            return Vector3.Lerp(section.From, section.To, (distance - section.DistanceFromStartToOrigin) / section.Distance);
        }

        /// <summary>The nearest point of the curve to the given point, and its distance along the curve.</summary>
        public Vector3 CalcPositionByClosestPoint(Vector3 point, out float distance, bool skipSectionsOptimizations = false, bool skipPointsOptimizations = false)
        {
            Vector3 best = Vector3.zero;
            distance = 0;
            float bestGap = float.MaxValue;
            foreach (SectionInfo section in SectionInfos)
            {
                float along = Mathf.Clamp(Vector3.Dot(point - section.From, (section.To - section.From).normalized), 0, section.Distance);
                Vector3 onSection = Vector3.Lerp(section.From, section.To, along / section.Distance);
                if (Vector3.Distance(point, onSection) < bestGap)
                {
                    bestGap = Vector3.Distance(point, onSection);
                    best = onSection;
                    distance = section.DistanceFromStartToOrigin + along;
                }
            }
            return best;
        }
    }
}
