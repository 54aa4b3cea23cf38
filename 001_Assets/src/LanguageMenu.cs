/*
 * Full-screen language picker drawn with immediate-mode GUI. Start sizes six flag buttons from the
 * screen, or from the modded size when scaling is on. OnGUI draws the background and a centred row
 * of flags with labels. A click plays the button sound, stores the language on Profile and passes
 * it to Dictionary.
 */
using UnityEngine;
public class LanguageMenu : MonoBehaviour 
{
	private int i_width;
	private int i_height;
	private int i_flagSize;
	private int i_groupWidth;
	private float f_alpha = 0f;
	public GameObject go_menu;
	public Texture t_background;
	public GUISkin gui_skin;
	public GameObject go_musicCenter;

	private void Start () 
	{
		// A screen exactly 640 pixels high gets larger flags, and every other height uses 128.
		if (Screen.height == 640)
		{
			i_flagSize = 154;
		}
		else
		{
			i_flagSize = 128;
		}
		// Six flags sit 1.2 flag-widths apart, so the last one ends at 7 widths; with 128 the
		// group is 896 wide.
		i_groupWidth = i_flagSize*4+i_flagSize*3; 
		i_width = Screen.width;
		i_height = Screen.height;
		if (Global.b_screenScaleMod) 
		{
			i_width = Global.i_modWidth;
			i_height = Global.i_modHeight;
		}
	}

	/// <summary>
	/// Moves alpha toward af_limit by MouseLookY.deltaTime / af_time, clamped so it never
	/// overshoots; direction 1 raises it, -1 lowers it, and any other direction returns the input
	/// unchanged. For example, deltaTime 0.5 and time 2 add 0.25.
	/// </summary>
	public static float Fade (int ai_direction, float af_limit, float af_alpha, float af_time)
	{
		float f_out = af_alpha;
		if (ai_direction == 1) 
		{
			if (af_alpha < af_limit) 
			{
				f_out = af_alpha + MouseLookY.deltaTime / af_time;
				if (f_out > af_limit) 
				{
					f_out = af_limit;
				}
			}
		}
		if (ai_direction == -1) 
		{
			if (af_alpha > af_limit) 
			{
				f_out = af_alpha - MouseLookY.deltaTime / af_time;
				if (f_out < af_limit) 
				{
					f_out = af_limit;
				}
			}
		}
		return f_out;
	}

	private void OnGUI () 
	{
		GUI.skin = gui_skin;
		if (Global.b_screenScaleMod) 
		{
			// Scales all following GUI about the top-left corner, so the rects below are laid out
			// in the i_width/i_height units set in Start.
			GUIUtility.ScaleAroundPivot (new Vector2(Global.f_screenScale, Global.f_screenScale), new Vector2(0, 0));
		}
		f_alpha = Fade (1, 1f, f_alpha, 2);
		// The background is 3/4 as tall as it is wide and is shifted up by the shared offset.
		GUI.DrawTexture (new Rect(0, -Global.f_bgOffsetY, i_width, i_width*0.75f), t_background);
		// The group is centred horizontally, starts at 65% of the height and is 30 units taller
		// than a flag to fit the label row.
		GUI.BeginGroup (new Rect ((i_width - i_groupWidth) / 2, i_height * 0.65f, i_groupWidth, i_flagSize + 30));
		if (GUI.Button (new Rect (0, 0, i_flagSize, i_flagSize), string.Empty, "english"))
		{
			SelectLanguage ("english");
		}
		GUI.Label (new Rect (0, i_flagSize, i_flagSize, 30), "English", "label");
		if (GUI.Button (new Rect (i_flagSize * 1.2f, 0, i_flagSize, i_flagSize), string.Empty, "french"))
		{
			SelectLanguage ("french");
		}
		GUI.Label (new Rect (i_flagSize * 1.2f, i_flagSize, i_flagSize, 30), "Française", "label");
		if (GUI.Button (new Rect (i_flagSize * 2.4f, 0, i_flagSize, i_flagSize), string.Empty, "espanol"))
		{
			SelectLanguage ("spanish");
		}
		GUI.Label (new Rect (i_flagSize * 2.4f, i_flagSize, i_flagSize, 30), "Español", "label");
		if (GUI.Button (new Rect (i_flagSize * 3.6f, 0, i_flagSize, i_flagSize), string.Empty, "german"))
		{
			SelectLanguage ("german");
		}
		GUI.Label (new Rect (i_flagSize * 3.6f, i_flagSize, i_flagSize, 30), "Deutsch", "label");
		if (GUI.Button (new Rect (i_flagSize * 4.8f, 0, i_flagSize, i_flagSize), string.Empty,"magyar"))
		{
			SelectLanguage ("magyar");
		}
		GUI.Label (new Rect (i_flagSize * 4.8f, i_flagSize, i_flagSize, 30), "Magyar", "label");
		if (GUI.Button (new Rect (i_flagSize * 6, 0, i_flagSize, i_flagSize), string.Empty, "russian"))	
		{
			SelectLanguage ("russian");
		}
		GUI.Label (new Rect (i_flagSize * 6, i_flagSize, i_flagSize, 30), "русский", "label");
		GUI.EndGroup ();
	}
	
	private void OnEnable () 
	{
	
	}

	private void SelectLanguage (string as_language)
	{
		Profile.Instance.PlayAudioClip ("Button", transform.position);
		Profile.Instance.Language = as_language;
		Dictionary.Instance.LanguageChanged (as_language);
	}
}
