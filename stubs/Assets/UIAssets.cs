// Stand-ins for UI assets: TextMesh Pro texts, EnhancedScroller (lists its delegate's cells under
// itself), EasyFontTextMesh, PlayMaker (an FSM that remembers the last event) and iTween's scale
// punch, run on the engine stand-in's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStub;

namespace TMPro
{
    public class TextMeshPro : Behaviour { public string text = ""; public Color color = Color.white; }
    public class TextMeshProUGUI : Behaviour { public string text = ""; public Color color = Color.white; }
}

namespace EnhancedUI
{
    public class SmallList<T>
    {
        readonly List<T> data = new List<T>();
        public int Count => data.Count;
        public T this[int i] => data[i];
        public void Add(T item) => data.Add(item);
        public void Clear() => data.Clear();
    }
}

namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public int dataIndex;
        internal EnhancedScrollerCellView prefab;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        IEnhancedScrollerDelegate scrollerDelegate;
        bool reload;
        readonly List<EnhancedScrollerCellView> active = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();

        /// <summary>A new delegate has its cells listed at the next frame.</summary>
        public IEnhancedScrollerDelegate Delegate { get => scrollerDelegate; set { scrollerDelegate = value; reload = true; } }

        /// <summary>The stand-in has nothing to prepare.</summary>
        public void Awake_Force() { }

        void Update()
        {
            if (reload) ReloadData();
        }

        /// <summary>Recycles the cells shown, then asks the delegate for each cell in order.</summary>
        public void ReloadData()
        {
            reload = false;
            if (Delegate == null) return;
            foreach (var c in active.Where(c => c != null)) { c.gameObject.SetActive(false); recycled.Add(c); }
            active.Clear();
            // Every cell is built here, not only those in view, and GetCellViewSize is never
            // asked, so cell sizes and scrolling play no part.
            int n = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < n; i++)
            {
                var cell = Delegate.GetCellView(this, i, i);
                cell.dataIndex = i;
                cell.transform.SetParent(transform, false);
                cell.gameObject.SetActive(true);
                active.Add(cell);
            }
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            var cell = recycled.FirstOrDefault(c => c != null && c.prefab == cellPrefab);
            if (cell != null) { recycled.Remove(cell); return cell; }
            cell = Instantiate(cellPrefab);
            cell.prefab = cellPrefab;
            return cell;
        }
    }
}

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text = "";
    /// <summary>
    /// Empty here, so no mesh is rebuilt.
    /// </summary>
    public void RefreshMesh(bool updateTexts) { }
}

public class PlayMakerFSM : MonoBehaviour
{
    /// <summary>The last event sent.</summary>
    public string lastEvent;
    /// <summary>
    /// No states or transitions run here; the name is only stored.
    /// </summary>
    public void SendEvent(string eventName) => lastEvent = eventName;
}

public class iTween : MonoBehaviour
{
    static readonly Dictionary<GameObject, IDisposable> running = new Dictionary<GameObject, IDisposable>();

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        // An odd last argument is silently dropped, while iTween's Hash logs an error for an odd
        // count.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void Stop(GameObject target)
    {
        if (running.Remove(target, out var t)) t.Dispose();
    }

    /// <summary>Swells the scale by the given amounts and lets it shake back to where it was over time.</summary>
    public static void PunchScale(GameObject target, Hashtable args)
    {
        Stop(target);
        // Only x, y, z and time are read; an amount vector, a delay or completion callbacks in the
        // hash are ignored, unlike iTween.
        float F(string k) => args.ContainsKey(k) ? Convert.ToSingle(args[k]) : 0f;
        var amount = new Vector3(F("x"), F("y"), F("z"));
        float time = args.ContainsKey("time") ? F("time") : 1f, elapsed = 0;
        var from = target.transform.localScale;
        running[target] = Engine.AddTicker(() =>
        {
            if (target == null) return false;
            elapsed += Time.deltaTime;
            float k = Math.Min(1, elapsed / time);
            target.transform.localScale = from + amount * ((1 - k) * (float)Math.Sin(k * Math.PI * 4));
            if (k < 1) return true;
            running.Remove(target);
            return false;
        });
    }
}

public delegate void SROptionsPropertyChanged(object sender, string propertyName);
