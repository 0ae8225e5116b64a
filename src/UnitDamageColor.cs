using UnityEngine;

public class UnitDamageColor : MonoBehaviour {

	public Color damagedColor = Color.red;
	public float duration = 0.1f;

	private Renderer[] renderers;
	private Color[] colors;
	private float remain = 0f;

	public void PlayDamagedEffect() {
		Flash();
	}

	public void PlayDamagedEffectForMonster() {
		Flash();
	}

	void Flash() {
		// The colours are saved only when no flash is running, so a hit during a flash keeps the
		// original colours to restore.
		if (remain <= 0f) {
			renderers = GetComponentsInChildren<Renderer>();
			colors = new Color[renderers.Length];
			for (int i = 0; i < renderers.Length; i++) {
				colors[i] = renderers[i].material.color;
				renderers[i].material.color = damagedColor;
			}
		}
		remain = duration;
	}

	void Update() {
		if (remain <= 0f) {
			return;
		}
		remain -= Time.deltaTime;
		if (remain <= 0f) {
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i] != null) {
					renderers[i].material.color = colors[i];
				}
			}
		}
	}
}
