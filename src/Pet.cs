/*
 * Pet holder. ins finds an existing Pet or creates a GameObject with one, and ChangePet replaces
 * the spawned pet with the equipped one as a child of this object.
 */
using UnityEngine;

public class Pet : MonoBehaviour {
	private static Pet _ins;
	public static Pet ins {
		get {
			if(_ins == null) {
				_ins = FindObjectOfType(typeof(Pet)) as Pet;
			}
			if(_ins == null) {
				_ins = new GameObject("Pet").AddComponent<Pet>();
			}
			return _ins;
		}
	}

	GameObject pet;

	public void ChangePet() {
		if(pet != null) {
			Destroy(pet);
		}
		// A code of 0 leaves no pet, since the old one is already destroyed.
		if(CPrefabManager.Instance.equipPetCode == 0) {
			return;
		}
		GameObject prefab = Resources.Load<GameObject>(Const.PATH_PET + CPrefabManager.Instance.equipPetCode);
		if(prefab == null) {
			return;
		}
		pet = Instantiate(prefab, transform.position, transform.rotation);
		pet.transform.parent = transform;
	}
}
