// Stand-in for the NGUI widgets the game uses: plain values, nothing drawn.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = string.Empty; }

public class UISlider : MonoBehaviour { public float value; }

public class UIPopupList : MonoBehaviour { public string value; }

public class UI2DSprite : MonoBehaviour { }

public static class Localization { public static string language; }

public static class NGUITools
{
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount > 0)
			Object.Destroy(t.GetChild(0).gameObject);
	}
}
