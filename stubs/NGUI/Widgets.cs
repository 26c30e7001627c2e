// Stand-in for the NGUI widgets that the game's scripts use: only the members they touch, nothing drawn.
using UnityEngine;

public class UISprite : MonoBehaviour {
	float fill = 1f;
	/// <summary>Kept within 0 to 1, as NGUI keeps it.</summary>
	public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
}

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UIButton : MonoBehaviour {
}
