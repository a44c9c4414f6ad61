/*
 * UI mesh effect that paints a vertical two-colour gradient over a Text's vertices. ModifyMesh
 * reads every vertex, finds the highest and lowest y, turns each vertex's height into a 0 to 1
 * fraction, asks CenterColor for its colour and writes the vertex back. center sets the fraction
 * at which the even blend of the two colours appears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/Effects/TextGradient")]
[RequireComponent(typeof(Text))]
public class TextGradient : BaseMeshEffect
{
	public Color32 topColor = Color.white;
	public Color32 bottomColor = Color.black;

	[Range(0, 1)]
	public float center = 0.5f;

	public override void ModifyMesh(VertexHelper vh)
	{
		if(!IsActive()) return;
		int count = vh.currentVertCount;
		if(count == 0) return;
		List<UIVertex> vertexList = new List<UIVertex>();
		for(int i=0; i<count; i++)
		{
			UIVertex vertex = new UIVertex();
			vh.PopulateUIVertex(ref vertex, i);
			vertexList.Add(vertex);
		}
		float topY = vertexList[0].position.y;
		float bottomY = vertexList[0].position.y;

		for (int i = 1; i < count; i++)
		{
			float y = vertexList[i].position.y;
			if (y > topY) {
				topY = y;
			}
			else if (y < bottomY) {
				bottomY = y;
			}
		}

		float height = topY - bottomY;

		for(int i=0; i<count; i++)
		{
			UIVertex uiVertex = vertexList[i];
			// Fraction 0 is the lowest vertex and 1 the highest; a vertex halfway up gives 0.5.
			Color32 color = CenterColor(bottomColor, topColor, (uiVertex.position.y - bottomY) / height);
			uiVertex.color = color;
			vh.SetUIVertex(uiVertex, i);
		}
	}

	private Color32 CenterColor(Color32 bc, Color32 tc, float time)
	{
		if (center == 0)
			return bc;
		else if (center == 1)
			return tc;

		Color32 cc = Color32.Lerp(bottomColor, topColor, 0.5f);
		Color32 result = tc;
		
		if (time < center) {
			// Worked: with center 0.25, a fraction of 0.125 blends halfway from bottomColor to the
			// midpoint colour.
			result = Color32.Lerp(bottomColor, cc, time / center);
		}
		else {
			result = Color32.Lerp(cc, topColor, (time - center) / (1 - center));
		}
		
		return result; 
	}
}
