/*
 * UI mesh effect that widens letter spacing by shifting each character quad right by _textSpacing
 * times its index within its line. ModifyMesh reads the triangle stream, which has six vertices
 * per quad, and writes the shifted vertices back into the four-vertex quad layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class Textss : BaseMeshEffect
{
	private RectTransform mTrans;
	private Text mText;
	public float _textSpacing = 1f;

	private float GetFontWidth(List<UIVertex> vertexs, int index)
	{
		return vertexs [index + 1].position.x - vertexs [index].position.x;
	}

	private float GetFontHeigth(List<UIVertex> vertexs, int index)
	{
		return vertexs [index].position.y - vertexs [index + 2].position.y;
	}

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive () || vh.currentVertCount == 0) {
			return;
		}
		float width = gameObject.GetComponent<RectTransform> ().sizeDelta.x;
		List<UIVertex> texts = new List<UIVertex> ();
		vh.GetUIVertexStream (texts);
		int unit = vh.currentIndexCount;
		float positionOfx = texts [0].position.x;
		int maxOfData = 0;
		for (int i = 0; i < unit; i++) {
			UIVertex data = texts [i];
			// At each quad's first stream vertex, a jump left in x marks a new line, so the count
			// restarts.
			if (i % 6 == 0) {
				if (texts [i + 1].position.x < positionOfx) {
					maxOfData = 0;
				}
				positionOfx = texts [i + 1].position.x;
			}

			// maxOfData / 6 is the quad's index in its line; for example, the third quad (stream
			// 12 to 17) moves 2 × _textSpacing.
			data.position += new Vector3 (_textSpacing * (maxOfData / 6), 0f, 0.0f);
			texts [i] = data;
			// Stream positions 0 to 2 and 4 map to quad vertices 0 to 3; positions 3 and 5 repeat
			// corners already written.
			if (i % 6 <= 2) {
				vh.SetUIVertex (data, i / 6 * 4 + i % 6);
			}
			if (i % 6 == 4) {
				vh.SetUIVertex (data, i / 6 * 4 + i % 6 - 1);
			}
			maxOfData++;
		}
	}
}
