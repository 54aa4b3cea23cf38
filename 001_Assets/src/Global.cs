/*
 * Static settings shared across scenes (autosave, HUD, panel and screen-scale flags, scaled screen
 * size, background offset, product IDs), plus string helpers that group digits with dots, format
 * minute/second times and join string collections.
 */
using UnityEngine;
using System.Collections.Generic;
public class Global : MonoBehaviour 
{
	public static bool b_autoSaveEnabled;
	public static bool b_saveBeforeQuit = false;
	public static bool b_hideHUD = false;
	public static bool b_panelOpen = false;
	public static bool b_screenScaleMod = false;
	public static int i_modWidth;
	public static int i_modHeight;
	public static float f_screenScale = 1f;
	public static float f_screenDiameter;
	public static float f_bgOffsetY;
	public static List<string> l_productIDs;

	public static string BigNumber (int ai_number)
	{
		return BigNumber (string.Empty+ai_number);
	}

	public static string BigNumber (float af_number)
	{
		return BigNumber (string.Empty+Mathf.RoundToInt (af_number));
	}

	/// <summary>
	/// Walks the digits from the end, prepending each one and inserting a dot after every third
	/// unless the start has been reached, so "1234567" becomes "1.234.567" and "123" stays
	/// unchanged; an empty string returns empty.
	/// </summary>
	public static string BigNumber (string as_number)
	{
		string s = string.Empty;
		int j = 0;
		for (int i = 0; i < as_number.Length; ) 
		{
			s = as_number.Substring(as_number.Length-1-i,1)+s;
			i++;
			j++;
			if (j == 3 && i != as_number.Length) 
			{
				j = 0;
				s = "."+s;
			}		
		}	
		return s;
	}

	public static string TimeFromValueMinSec (int t)
	{
		return TimeFromValueMinSec (System.Convert.ToSingle (t));
	}

	public static string TimeFromValueMinSec (float t)
	{
		// Zero returns a fixed string; otherwise t is rounded to hundredths, e.g. 125.456 gives
		// 125.46, min 2, sec 5 and "02:05.46"; minutes are capped at 99.
		if (t != 0)
		{	
			t = Mathf.RoundToInt (t*100) / 100f;
			int totalSec = Mathf.FloorToInt(t);
			int min = Mathf.FloorToInt (totalSec/60);		
			int sec = totalSec - (min*60);
			if (min > 99)
			{
				min = 99;
			}	
			return min.ToString("00")+":"+sec.ToString ("00")+"."+((t-totalSec)*100).ToString ("00");
		}
		return "00:00.00";	
	}

	public static string GetTimeAsString (int ai_seconds)
	{
		// The int division already floors, so 125 seconds gives "02:05".
		int min = Mathf.FloorToInt (ai_seconds / 60);	
		int sec = ai_seconds - (min * 60);
		return min.ToString("00") + ":" + sec.ToString("00");
	}

	public static string JoinStringArray (string[] as_array, string as_symbol)
	{
		// The separator goes only between items, so an empty array gives an empty string and a
		// single item comes back without a separator.
		string s = string.Empty;
		for (int i = 0; i < as_array.Length; i++) 
		{
			if (i != as_array.Length - 1) 
			{
				s += as_array [i] + as_symbol;
			} 
			else 
			{
				s += as_array[i];
			}		
		}		
		return s;
	}

	public static string JoinStringList (List<string> as_list, string as_symbol)
	{
		string s = string.Empty;
		for (int i = 0; i < as_list.Count; i++) 
		{
			if (i != as_list.Count - 1) 
			{
				s += as_list [i] + as_symbol;
			} 
			else 
			{
				s += as_list[i];
			}		
		}		
		return s;
	}
}
