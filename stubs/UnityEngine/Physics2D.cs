// A stand-in for the Unity engine: box colliders, trigger contacts and point queries in 2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual Vector2 HalfExtents => new Vector2(0f, 0f);

        internal Vector3 Center => transform.position + transform.rotation * (Vector3)offset;

        internal bool Live => enabled && !itsDestroyed && gameObject.activeInHierarchy;

        internal bool Contains(Vector2 thePoint)
        {
            Vector3 theCenter = Center;
            Vector2 theHalf = HalfExtents;
            return Math.Abs(thePoint.x - theCenter.x) <= theHalf.x && Math.Abs(thePoint.y - theCenter.y) <= theHalf.y;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = Center, b = other.Center;
            Vector2 ha = HalfExtents, hb = other.HalfExtents;
            return Math.Abs(a.x - b.x) <= ha.x + hb.x && Math.Abs(a.y - b.y) <= ha.y + hb.y;
        }
    }

    /// <summary>Its bounds are the axis-aligned box around the turned box.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 HalfExtents
        {
            get
            {
                double theAngle = transform.eulerAngles.z * Math.PI / 180.0;
                float c = (float)Math.Abs(Math.Cos(theAngle)), s = (float)Math.Abs(Math.Sin(theAngle));
                return new Vector2((c * size.x + s * size.y) / 2f, (s * size.x + c * size.y) / 2f);
            }
        }
    }

    public static class Physics2D
    {
        private static readonly HashSet<(int, int)> itsIgnoredLayers = new HashSet<(int, int)>();
        private static HashSet<(Collider2D, Collider2D)> itsContacts = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                itsIgnoredLayers.Add((layer1, layer2));
                itsIgnoredLayers.Add((layer2, layer1));
            }
            else
            {
                itsIgnoredLayers.Remove((layer1, layer2));
                itsIgnoredLayers.Remove((layer2, layer1));
            }
        }

        /// <summary>The collider at the point that lies nearest the camera (lowest z), or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Colliders().Where(c => c.Contains(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();
        }

        private static List<Collider2D> Colliders()
        {
            return Engine.AllObjects.SelectMany(o => o.itsComponents.OfType<Collider2D>()).Where(c => c.Live).ToList();
        }

        /// <summary>Sends OnTriggerEnter2D to both sides of each pair of boxes that started to overlap.</summary>
        internal static void Step()
        {
            List<Collider2D> theColliders = Colliders();
            HashSet<(Collider2D, Collider2D)> theContacts = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < theColliders.Count; i++)
            {
                for (int j = i + 1; j < theColliders.Count; j++)
                {
                    Collider2D a = theColliders[i], b = theColliders[j];
                    // This stub counts every overlapping pair on layers that are not ignored, with
                    // no test for a trigger collider or a Rigidbody2D; Unity sends
                    // OnTriggerEnter2D only when one of the two colliders is a trigger and a
                    // Rigidbody2D is involved. This stub also compares the axis-aligned bounds and
                    // counts touching edges as overlap, where Unity tests the turned boxes
                    // themselves.
                    if (itsIgnoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) continue;
                    theContacts.Add((a, b));
                    if (itsContacts.Contains((a, b))) continue;
                    Enter(a, b);
                    Enter(b, a);
                }
            }
            itsContacts = theContacts;
        }

        private static void Enter(Collider2D theSide, Collider2D theOther)
        {
            if (!theSide.Live) return;
            foreach (MonoBehaviour theBehaviour in theSide.gameObject.itsComponents.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(theBehaviour, "OnTriggerEnter2D", theOther);
            }
        }

        internal static void Reset()
        {
            itsIgnoredLayers.Clear();
            itsContacts.Clear();
        }
    }
}
