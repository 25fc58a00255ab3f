/*
 * Image subclass that, each time its mesh is rebuilt, stores treshold, lighter and darker in the
 * x, y and z of every vertex's tangent, with w left 0, so a material on this image can read them
 * per vertex.
 */
using UnityEngine.UI;
using UnityEngine;

public class CustomImageVividTest : Image
{    
    public float treshold = 0.5f;
    public float lighter = 0.4f;
    public float darker = 0.5f;

    Vector4 populateVector = new Vector4(0f,0f,0f,0f);


    [System.Obsolete("Use OnPopulateMesh(VertexHelper vh) instead.")]
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        Debug.Log("OnPopulateMesh");
        populateVector.x = treshold;
        populateVector.y = lighter;
        populateVector.z = darker;

        base.OnPopulateMesh(vh);
        UIVertex uiVertex = new UIVertex();

        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref uiVertex, i);

            uiVertex.tangent = populateVector;
            vh.SetUIVertex(uiVertex, i);
        }
    }
}
