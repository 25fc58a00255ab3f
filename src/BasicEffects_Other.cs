using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small effects on an item: fading its Image and turning its dragging on and off.
/// </summary>
public class BasicEffects_Other : MonoBehaviour
{
    /// <summary>
    /// The basket slot the item sits in.
    /// </summary>
    public Transform positionTransformHolder;

    public void Effect_FadeOut(float time)
    {
        StartCoroutine(CFade(1f, 0f, time));
    }

    public void Effect_SoftAppear(float time)
    {
        gameObject.SetActive(true);
        StartCoroutine(CFade(0f, 1f, time));
    }

    public void Effect_EnableDragableItem(bool enable)
    {
        if (GetComponent<ItemDrag>() != null)
        {
            GetComponent<ItemDrag>().isDraggable = enable;
        }
        if (GetComponent<Collider2D>() != null)
        {
            GetComponent<Collider2D>().enabled = enable;
        }
    }

    IEnumerator CFade(float from, float to, float time)
    {
        Image image = GetComponent<Image>();
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, from + (to - from) * t / time);
            yield return null;
        }
        image.color = new Color(image.color.r, image.color.g, image.color.b, to);
    }
}
