using UnityEngine;

/// <summary>
/// One phase of a CBossController: its object holds the attacks of the phase and is active while
/// the phase runs; the boss hands it the triggers it receives.
/// </summary>
public class InterfaceBossPhase : MonoBehaviour {

	public int phaseCutHitPointPercent;

	public virtual void TriggerEnter(Collider collider, ref int hitpoint) {
	}

	public virtual void TriggerStay(Collider collider, ref int hitpoint) {
	}

	public virtual void TriggerExit(Collider collider, ref int hitpoint) {
	}
}
