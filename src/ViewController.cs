/*
 * Base view component that caches its RectTransform on first access and offers a Title that
 * subclasses can override.
 */
using UnityEngine;

/// <summary>
/// Ensures a RectTransform exists, so the cached lookup below always finds one.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class ViewController : MonoBehaviour
{
    private RectTransform cachedRectTransform;
    public RectTransform CachedRectTransform
    {
        get
        {
            if(cachedRectTransform == null)
            {
                cachedRectTransform = GetComponent<RectTransform>();
            }
            return cachedRectTransform;
        }
    }

    /// <summary>
    /// The base getter returns an empty string and the setter discards values; only overrides give
    /// Title any meaning.
    /// </summary>
    public virtual string Title { get { return string.Empty; } set { } }
}
