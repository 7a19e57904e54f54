using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class show_subtitles : MonoBehaviour
{
	[SerializeField]
	private float min_time_phrase;
	[SerializeField]
	private float show_char = 0.08f;
	[SerializeField]
	private float appearance_line1 = 0.6f;
	[SerializeField]
	private Text text_line1;
	[SerializeField]
	private Text text_line2;

	private RectTransform transform_line1, transform_line2;

	private float down_line;
	private float pos_y_line1, pos_y_line2;
	private float time_show_line1, time_show_line2;

	private Coroutine cor_line1, cor_line2;
	private Coroutine up_line, up_line2;

	private string phrase_save;

	private Vector3 normScale; 

	void Start()
	{
		transform_line1 = text_line1.rectTransform;
		transform_line2 = text_line2.rectTransform;
		normScale = text_line1.rectTransform.localScale;
		pos_y_line1 = transform_line1.anchoredPosition.y;
		pos_y_line2 = transform_line2.anchoredPosition.y;
		down_line = pos_y_line2 - pos_y_line1;
	}

	void Update ()
	{
		text_line1.rectTransform.localScale = DorvoTec.CoreManager.GetSubsOn() ? normScale : Vector3.zero;
		text_line2.rectTransform.localScale = DorvoTec.CoreManager.GetSubsOn() ? normScale : Vector3.zero;
	}

	public bool IsBusyLine1()
	{
		return cor_line1 != null;
	}

	public void SetText(string phrase)
	{
		phrase = I2.Loc.ScriptLocalization.Get(phrase);

		// For non-keyboard input, the bracketed key name is replaced: "Press «SPACE» to" splits
		// into "Press " and " to" and becomes "Press «RB1» to". The phrase must contain both
		// brackets.
		if (phrase.Contains("SPAC") && DorvoTec.InputManager.inputType != DorvoTec.InputManager.InputType.keyboard)
		{
			string[] ss = phrase.Split('«');
			ss[1] = ss[1].Split('»')[1];
			phrase = ss[0] + "«RB1»" + ss[1];
		}

		if (cor_line1 != null)
		{
			StopCoroutine(cor_line1);
			if (!text_line1.text.Equals(string.Empty))
			{
				phrase_save = phrase;
				text_line2.text = text_line1.text;
				text_line1.text = string.Empty;
				if (up_line2 != null)
				{
					StopCoroutine(up_line2);
				}
				up_line2 = StartCoroutine(UPline2());
				return;
			}
			else if (up_line2 != null)
			{
				phrase_save = phrase;
				return;
			}
		}

		// At the default 0.08 s per character, 40 characters show for 3.2 s, never less than
		// min_time_phrase.
		time_show_line1 = phrase.Length * show_char;
		if (time_show_line1 < min_time_phrase)
		{
			time_show_line1 = min_time_phrase;
		}

		text_line1.text = phrase;
		cor_line1 = StartCoroutine(HideText1());
		if (up_line != null)
		{
			StopCoroutine(up_line);
		}
		up_line = StartCoroutine(UpLine1());
	}

	#region courutines

	IEnumerator UPline2()
	{
		time_show_line2 = time_show_line1;

		var cur_pos = transform_line2.anchoredPosition;
		cur_pos.y = pos_y_line2 - down_line;
		transform_line2.anchoredPosition = cur_pos;

		var alpha = text_line2.canvasRenderer.GetAlpha();
		while (cur_pos.y < pos_y_line2)
		{

			cur_pos.y += 70 * Time.deltaTime;
			if (cur_pos.y > pos_y_line2)
			{
				cur_pos.y = pos_y_line2;
			}

			transform_line2.anchoredPosition = cur_pos;

			// Moving at 70 units per second, the alpha goes from 1 at the start of the slide to
			// 0.8 at the end.
			alpha = 1 - (0.2f - (pos_y_line2 - cur_pos.y) / down_line * 0.2f);

			text_line2.canvasRenderer.SetAlpha(alpha);

			yield return null;
		}
		alpha = 0.8f;

		text_line2.canvasRenderer.SetAlpha(alpha);

		time_show_line1 = phrase_save.Length * show_char;
		if (time_show_line1 < min_time_phrase)
		{
			time_show_line1 = min_time_phrase;
		}

		text_line1.text = phrase_save;
		cor_line1 = StartCoroutine(HideText1());
		if (up_line != null)
		{
			StopCoroutine(up_line);
		}
		up_line = StartCoroutine(UpLine1());

		alpha = text_line2.canvasRenderer.GetAlpha();

		var curent_a = alpha;
		while (time_show_line2 > 0)
		{
			time_show_line2 -= Time.deltaTime;

			if (time_show_line2 < 0.8f)
			{
				if (time_show_line2 < 0)
				{
					time_show_line2 = 0;
				}
				alpha = curent_a * (time_show_line2 / 0.8f);
				text_line2.canvasRenderer.SetAlpha(alpha);
			}


			yield return null;
		}
		text_line2.text = string.Empty;
		up_line2 = null;
	}


	IEnumerator UpLine1()
	{
		float alpha = 0f;
		text_line1.canvasRenderer.SetAlpha(alpha);
		var timer = appearance_line1;
		while (timer > 0)
		{
			timer -= Time.deltaTime;

			// Fades in linearly over appearance_line1, 0.6 s by default.
			alpha = 1 - timer / appearance_line1;
			if (alpha > 1f)
			{
				alpha = 1f;
			}
			text_line1.canvasRenderer.SetAlpha(alpha);
			yield return null;
		}
		alpha = 1;
		text_line1.canvasRenderer.SetAlpha(alpha);
		up_line = null;
	}

	IEnumerator HideText1()
	{
		var alpha = text_line1.canvasRenderer.GetAlpha();
		while (time_show_line1 > 0)
		{
			time_show_line1 -= Time.deltaTime;

			if (time_show_line1 < 0.8f)
			{
				if (time_show_line1 < 0)
				{
					time_show_line1 = 0;
				}
				// Over the last 0.8 s the alpha falls linearly; with 0.4 s left it is 0.5.
				alpha = time_show_line1 / 0.8f;
				text_line1.canvasRenderer.SetAlpha(alpha);
			}


			yield return null;
		}
		text_line1.text = string.Empty;
		cor_line1 = null;
	}
	#endregion
}
