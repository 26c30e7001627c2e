using UnityEngine;
using GlobalScripts;

/// <summary>
/// The player's tank: its health, the point the main gun aims at, and the shells that GameManager's
/// buttons ask for.
/// </summary>
public class MyTankController : MonoBehaviour {
	public float mytankHealth = 1f;
	public Vector3 realAimPos = Vector3.zero;
	public Transform carronSP = null; // main gun muzzle
	public Transform gunSP = null; // machine gun muzzle
	public GameObject TankShell;
	public GameObject GunShell;
	private float gunTime = 0f;

	// Update is called once per frame
	void Update () {
		// Aim point: what the main gun's ray hits within 250 units, else the point 250 units out.
		RaycastHit hit;
		if (Physics.Raycast(carronSP.position, carronSP.forward, out hit, 250f)) {
			realAimPos = hit.point;
		} else {
			realAimPos = carronSP.position + carronSP.forward * 250f;
		}
		if (GlobalInfo.istankshell) {
			GameObject shell = (GameObject)Instantiate(TankShell, carronSP.position, carronSP.rotation);
			shell.transform.LookAt(realAimPos);
			GlobalInfo.istankshell = false;
		}
		// One machine-gun shell every 0.1 s while the button is held.
		if (GlobalInfo.isgunshell) {
			gunTime += Time.deltaTime;
			if (gunTime > 0.1f) {
				gunTime = 0f;
				Instantiate(GunShell, gunSP.position, gunSP.rotation);
			}
		}
	}
}
