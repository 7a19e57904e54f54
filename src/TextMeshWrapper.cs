using UnityEngine;

/// <summary>
/// Word-wraps a TextMesh. Each frame, if the length changed and the last line is longer than
/// maxLengh, a newline goes in at the last space within the limit. With limit 10, "hello there
/// world" becomes "hello\n there world".
/// </summary>
public class TextMeshWrapper : MonoBehaviour
{
	public int maxLengh;

	private int symbolCount;

	private TextMesh textMesh;

	private void Start()
	{
		textMesh = GetComponent<TextMesh>();
	}

	private void Update()
	{
		int lineStart = textMesh.text.LastIndexOf('\n') + 1;
		if (textMesh.text.Length != symbolCount && textMesh.text.Length - lineStart > maxLengh)
		{
			symbolCount = textMesh.text.Length;
			for (int num = lineStart + maxLengh; num > lineStart; num--)
			{
				if (textMesh.text[num] == ' ')
				{
					textMesh.text = textMesh.text.Insert(num, "\n");
					break;
				}
			}
		}
	}
}
