using UnityEngine;

/// <summary>
/// Radar in the screen's top right corner: a blip for each enemy tank within range, placed by where
/// it lies from the tank's heading (ahead is up).
/// </summary>
public class RadarSystem : MonoBehaviour {
	public float range = 300f;
	public float radarSize = 100f;
	private Texture blip;
	// Use this for initialization
	void Start () {
		blip = Resources.Load("Textures/Blip") as Texture;
	}

	void OnGUI () {
		Vector2 center = new Vector2(Screen.width - radarSize, radarSize);
		foreach (string tag in new string[] {"EnemyTank", "moveEnemyTank"}) {
			foreach (GameObject enemy in GameObject.FindGameObjectsWithTag(tag)) {
				Vector3 d = enemy.transform.position - transform.position;
				if (d.magnitude > range) {
					continue;
				}
				float x = Vector3.Dot(d, transform.right) / range * radarSize;
				float y = Vector3.Dot(d, transform.forward) / range * radarSize;
				GUI.DrawTexture(new Rect(center.x + x - 2f, center.y - y - 2f, 4f, 4f), blip);
			}
		}
	}
}
