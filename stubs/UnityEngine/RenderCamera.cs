// Stand-in for Unity's Camera (UnityEngine): view settings as data, and the perspective maths between world, viewport and screen.
using System;
using System.Collections.Generic;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public partial class Component
    {
        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
    }

    public sealed partial class GameObject
    {
        public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
    }

    // Left-handed like Unity: the camera looks along its transform's +z, y is up; the screen's
    // origin is bottom-left, in pixels of the whole screen; a screen point's z is the distance
    // along the camera's forward axis.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        float[] cullDistances = new float[32];

        // The first enabled camera tagged "MainCamera" in an active object.
        public static Camera main
        {
            get
            {
                foreach (Object o in Host.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in Host.FindObjects(typeof(Camera))) if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        public float[] layerCullDistances
        {
            get { return (float[])cullDistances.Clone(); }
            set { if (value != null && value.Length == 32) cullDistances = (float[])value.Clone(); }
        }

        // Nothing is rendered here, so no cube map is made.
        public bool RenderToCubemap(Cubemap cubemap) { return false; }

        float Width { get { return Screen.width; } }
        float Height { get { return Screen.height; } }
        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }

        Vector3 ToViewport(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = TanHalf, aspect = Width / Height;
            return new Vector3(0.5f + 0.5f * p.x / (p.z * t * aspect), 0.5f + 0.5f * p.y / (p.z * t), p.z);
        }

        Vector3 FromViewport(Vector3 position)
        {
            float t = TanHalf, aspect = Width / Height, z = position.z;
            Vector3 p = new Vector3((position.x * 2f - 1f) * z * t * aspect, (position.y * 2f - 1f) * z * t, z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = ToViewport(position);
            return new Vector3(v.x * Width, v.y * Height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return FromViewport(new Vector3(position.x / Width, position.y / Height, position.z));
        }

        // Starts on the near plane and points away from the camera through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 onNear = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(onNear, onNear - transform.position);
        }
    }
}
