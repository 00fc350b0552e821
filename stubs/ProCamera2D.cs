// Stand-in for ProCamera2D (Com.LuisPedroFonseca.ProCamera2D), the 2D camera plug-in. Instead of its smoothing,
// zoom and extensions, the camera sits on its target's x,y (its own z kept), held inside the numeric boundaries of a
// ProCamera2DNumericBoundaries on the same object: each frame in LateUpdate (when it has a target), and at once on
// Reset (without a target, Reset only brings the camera inside the boundaries).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        /// <summary>Host-set: what the camera follows (none: the camera stays where it is put).</summary>
        public Transform target;

        public void Reset(bool centerOnTargets = true, bool resetSize = true, bool resetExclusion = true) { Place(centerOnTargets); }

        void LateUpdate() { if (target != null) Place(true); }

        void Place(bool onTarget)
        {
            Vector3 p = transform.position;
            if (onTarget && target != null) { p.x = target.position.x; p.y = target.position.y; }
            ProCamera2DNumericBoundaries b = GetComponent<ProCamera2DNumericBoundaries>();
            if (b != null && b.enabled)
            {
                Camera cam = GetComponent<Camera>();
                float halfH = cam != null ? cam.orthographicSize : 0f, halfW = cam != null ? cam.orthographicSize * cam.aspect : 0f;
                p.x = Fit(p.x, halfW, b.UseLeftBoundary, b.LeftBoundary, b.UseRightBoundary, b.RightBoundary);
                p.y = Fit(p.y, halfH, b.UseBottomBoundary, b.BottomBoundary, b.UseTopBoundary, b.TopBoundary);
            }
            transform.position = p;
        }

        /// <summary>Keeps a view of half-size half inside [lo, hi]; a range smaller than the view centres it.</summary>
        static float Fit(float v, float half, bool useLo, float lo, bool useHi, float hi)
        {
            if (useLo && useHi && hi - lo <= 2f * half) return (lo + hi) / 2f;
            if (useLo && v - half < lo) v = lo + half;
            if (useHi && v + half > hi) v = hi - half;
            return v;
        }
    }

    public abstract class BasePC2D : MonoBehaviour
    {
        [System.NonSerialized] ProCamera2D cam;
        /// <summary>The ProCamera2D on the same object, found on first use.</summary>
        public ProCamera2D ProCamera2D => cam != null ? cam : (cam = GetComponent<ProCamera2D>());
    }

    public class ProCamera2DNumericBoundaries : BasePC2D
    {
        public bool UseTopBoundary = true, UseLeftBoundary = true, UseBottomBoundary = true, UseRightBoundary = true;
        public float TopBoundary, LeftBoundary, BottomBoundary, RightBoundary;
    }
}
