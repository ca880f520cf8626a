// Stand-in for the Unity engine: Physics, with upright capsules for raycasts and spheres for triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        internal static HashSet<KeyValuePair<Collider, Collider>> inside = new HashSet<KeyValuePair<Collider, Collider>>();

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// Triggers are always skipped here, unlike Unity, which hits them by default. The hit
        /// carries only transform and distance, where Unity also fills point, normal and collider.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float distance = c.enabled && !c.isTrigger && c.gameObject.layer != 2 ? Intersect(c, ray) : -1f;
                if (distance >= 0f && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hit.transform = c.transform;
                    hit.distance = distance;
                    found = true;
                }
            }
            return found;
        }

        static float Intersect(Collider c, Ray ray)
        {
            Vector3 o = ray.origin - c.transform.position;
            Vector3 d = ray.direction.normalized;
            float a = d.x * d.x + d.z * d.z;
            float b = 2f * (o.x * d.x + o.z * d.z);
            float disc = b * b - 4f * a * (o.x * o.x + o.z * o.z - c.radius * c.radius);
            if (a < 1e-6f || disc < 0f)
            {
                return -1f;
            }
            float t = (-b - MathF.Sqrt(disc)) / (2f * a);
            float y = o.y + t * d.y;
            return t >= 0f && y >= -c.radius && y <= c.height + c.radius ? t : -1f;
        }

        internal static void UpdateTriggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            inside.RemoveWhere(pair => !pair.Key || !pair.Value);
            foreach (Collider mover in colliders)
            {
                foreach (Collider trigger in colliders)
                {
                    if (!(mover is CharacterController) || !trigger.isTrigger || !mover.enabled || !trigger.enabled)
                    {
                        continue;
                    }
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(mover, trigger);
                    bool within = Vector3.Distance(mover.transform.position, trigger.transform.position) <= trigger.radius;
                    if (within != inside.Contains(pair))
                    {
                        // Only enter and exit are sent in this stub, unlike Unity, which also
                        // sends OnTriggerStay on every physics step while inside.
                        string message = within ? "OnTriggerEnter" : "OnTriggerExit";
                        if (within)
                        {
                            inside.Add(pair);
                        }
                        else
                        {
                            inside.Remove(pair);
                        }
                        Engine.SendToObject(mover.gameObject, message, trigger);
                        Engine.SendToObject(trigger.gameObject, message, mover);
                    }
                }
            }
        }
    }
}
