/*
 * Makes a shop building react to the hero. The sibling area detector's enter and exit events swap
 * the mesh to the active material and back, and raise the activate or deactivate event. Touching
 * any listed part raises the click event while the area holds a collider and the HUD does not lock
 * the shop button. Start captures the mesh's current material as the passive one, so the mesh must
 * be assigned before then.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (AreaDetector))]
public class Building : CachedMonoBehaviour
{
	[SerializeField]
	ShopType shopType;
	[SerializeField]
	Transform infoBarPivot;
	[SerializeField]
	MeshRenderer mesh;
	[SerializeField]
	Material activeStateMaterial;
	[SerializeField]
	List<GameObject> parts = new List<GameObject>();
	Material passiveStateMaterial;
	AreaDetector detector;

	public ShopType ShopType {
		get {
			return shopType;
		}
	}

	public event System.Action<Building> OnActivateShop;
	public event System.Action<Building> OnClickShop;
	public event System.Action OnDeactivateShop;

	public Transform InfoBarPivot {
		get {
			return infoBarPivot;
		}
	}

	public bool IsActive {
		get {
			// Counts any collider in the detector's area, not only the hero, so a non-hero
			// collider alone keeps the shop clickable.
			return Detector.CollidersInsideArea.Count > 0;
		}
	}

	AreaDetector Detector {
		get {
			// Looks the detector up on first use and caches it for later calls.
			return detector ?? (detector = GetComponent<AreaDetector> ());
		}
	}

	public void ClickShop () {
		Debug.Log ("ClickShop");
		if (OnClickShop != null && IsActive) {
			OnClickShop (this);
		}
	}

	void Start () {
		passiveStateMaterial = mesh.sharedMaterial;
		Detector.OnObjectInsideArea += ObjectNearBuilding;
		Detector.OnObjectOutsideArea += ObjectDepartedFromTheBuilding;
		InputManager.Instance.OnTouchedToObjectEvent += TouchedToObject;
		GamePersonInfoPanelControl.Instance.InitShopInfo (this);
	}

	void TouchedToObject (GameObject touchedObject) {
		if(!IsActive || HUDPanelControl.LockShowShopButton)
			return;
		
		foreach (var part in parts) {
			// The loop does not stop at a match, so an object listed twice triggers two clicks.
			if (part.Equals(touchedObject)) {
				ClickShop ();
			}	
		}
	}

	void ObjectNearBuilding (GameObject go) {
		if (HUDPanelControl.LockShowShopButton)
			return;
		var hero = go.GetComponent<Hero> ();
		if (hero == null)
			return;

		mesh.sharedMaterial = activeStateMaterial;
		if (OnActivateShop != null) {
			OnActivateShop (this);
		}
	}

	void ObjectDepartedFromTheBuilding (GameObject go) {
		var hero = go.GetComponent<Hero> ();
		if (hero == null)
			return;

		mesh.sharedMaterial = passiveStateMaterial;
		if (OnDeactivateShop != null) {
			OnDeactivateShop ();
		}
	}

	/// <summary>
	/// Unsubscribes from the detector and the input manager. The input manager is null-checked
	/// because it may already be gone when this object is destroyed.
	/// </summary>
	void OnDestroy () {
		Detector.OnObjectInsideArea -= ObjectNearBuilding;
		Detector.OnObjectOutsideArea -= ObjectDepartedFromTheBuilding;
		if (InputManager.Instance != null)
			InputManager.Instance.OnTouchedToObjectEvent -= TouchedToObject;
		passiveStateMaterial = activeStateMaterial = null;
	}
}
