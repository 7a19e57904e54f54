using UnityEngine;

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
		if (textMesh.text.Length != symbolCount && textMesh.text.Length > maxLengh)
		{
			for (int num = maxLengh; num > 0; num--)
			{
				if (textMesh.text[num] == ' ')
				{
					textMesh.text = textMesh.text.Insert(num, "\n");
					break;
				}
			}
			symbolCount = textMesh.text.Length;
		}
	}
}
