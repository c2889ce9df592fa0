/*
 * UI mesh effect that tints a Graphic from bottomColor at its lowest vertex to topColor at its
 * highest. ModifyMesh extracts the vertices as a triangle stream, ModifyVertices recolours them,
 * and the stream is written back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient: BaseMeshEffect{
    [SerializeField]
	private Color32 topColor = Color.white;				//上方的颜色
    [SerializeField]
	private Color32 bottomColor = Color.black;			//下方的颜色

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();  
        vh.GetUIVertexStream(vertexList);  
          
        ModifyVertices(vertexList);
          
        vh.Clear();

        vh.AddUIVertexTriangleStream(vertexList);
    }

    public void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive())
        {
            return;
        }
        float bottomY = float.MaxValue;
        float topY = float.MinValue;
      
        for(int i = 0; i < vertexList.Count; ++i) {  
            UIVertex uiVertex = vertexList[i];  
            float y = uiVertex.position.y;  
            //获取顶点Y轴坐标的最小值与最大值.  
            if(y > topY) {  
                topY = y;  
            }  
            else if(y < bottomY) {  
                bottomY = y;  
            }  
        }  
        float uiElementHeight = topY - bottomY;   
          
        //依次设置渐变颜色  
        for(int i = 0; i < vertexList.Count; ++i) {  
            UIVertex uiVertex = vertexList[i];  
            Color original = uiVertex.color;
            // Example: with the bottom at y 0 and the top at 100, a vertex at 25 gets the colour a
            // quarter of the way from bottomColor to topColor. That colour is multiplied by the
            // vertex's own colour, so a white vertex takes it unchanged.
            Color tempColor = original * Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            // Channels come back as 0 to 1 floats and are scaled to bytes.
            uiVertex.color = new Color32((byte)(tempColor.r * 255), (byte)(tempColor.g * 255), (byte)(tempColor.b * 255), (byte)(tempColor.a * 255));
			
			vertexList[i] = uiVertex;  
        }
    }
}
