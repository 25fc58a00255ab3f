// Stand-in for Unity's engine (see README.md): events, UI, animation, sound, colliders and the camera, to ../shared/ENGINE.md.
// State is kept for a run to read; nothing is drawn, animated or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyFor(Dictionary<object, object> map);
    }

    public class UnityEvent : UnityEventBase
    {
        internal List<UnityAction> persistent = new List<UnityAction>();
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in persistent.Concat(listeners).ToList()) call();
        }

        /// <summary>The copy keeps the persistent listeners; one on an object of the copied hierarchy moves to its copy.</summary>
        internal override UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (UnityAction call in persistent)
                copy.persistent.Add(call.Target != null && map.TryGetValue(call.Target, out object target)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, call.Method) : call);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;

        protected internal virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>The four corners of the rect.</summary>
        protected internal override void OnPopulateMesh(VertexHelper vh)
        {
            // Unity's Image also adds the two triangles and draws the sprite; this stub only adds
            // the four corners.
            vh.Clear();
            Rect r = ((RectTransform)transform).rect;
            foreach (Vector3 corner in new[] { new Vector3(r.xMin, r.yMin), new Vector3(r.xMin, r.yMax), new Vector3(r.xMax, r.yMax), new Vector3(r.xMax, r.yMin) })
                vh.AddVert(new UIVertex { position = corner, color = color });
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }

    public class VertexHelper
    {
        internal List<UIVertex> vertices = new List<UIVertex>();

        public int currentVertCount { get { return vertices.Count; } }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }
        public void AddVert(UIVertex vertex) { vertices.Add(vertex); }
        public void Clear() { vertices.Clear(); }
    }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
        public Vector4 tangent;
    }

    /// <summary>A named blank placeholder.</summary>
    public class Sprite : Object { }

    /// <summary>A named blank placeholder.</summary>
    public class Material : Object { }

    /// <summary>A named blank placeholder.</summary>
    public class AudioClip : Object { }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystemRenderer : Renderer { }

    public struct AnimatorClipInfo { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<int, string> playing = new Dictionary<int, string>();
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] Dictionary<int, float> weights = new Dictionary<int, float>();

        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer, float normalizedTime) { playing[Math.Max(layer, 0)] = stateName; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { state = playing.TryGetValue(layer, out string s) ? s : null };
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
        {
            return new AnimatorClipInfo[playing.ContainsKey(layer) ? 1 : 0];
        }

        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public float GetLayerWeight(int layer) { return weights.TryGetValue(layer, out float w) ? w : layer == 0 ? 1 : 0; }
        public void SetLayerWeight(int layer, float weight) { weights[layer] = weight; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity sets isPlaying back to false when the clip ends; here it stays true until Stop.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Collider2D : Behaviour
    {
        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>Against the box around the transform's position.</summary>
        public override bool OverlapPoint(Vector2 point)
        {
            // Unity's box also moves with its offset and scales and turns with the transform; this
            // stub tests a box of size around the position.
            Vector3 p = transform.position;
            return Math.Abs(point.x - p.x) <= size.x / 2 && Math.Abs(point.y - p.y) <= size.y / 2;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity works out the aspect from the screen or view; this stub keeps a fixed 16:9.
        /// </summary>
        public float aspect = 16f / 9;

        public static Camera main
        {
            get
            {
                GameObject go = EngineHost.SceneObjects().FirstOrDefault(o => o.tag == "MainCamera" && o.activeInHierarchy);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }
}
