using UnityEngine.UI;

/// <summary>
/// An invisible Graphic that only takes taps.
/// </summary>
public class RaycastTarget : Graphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
