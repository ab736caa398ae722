/*
 * Builds one panel per shop section from a template panel that Awake hides; each clone copies the
 * template's scale, joins the template's parent and is switched on.
 */
using UnityEngine;
using PrineFen.Shop;

public class UIContentSections : MonoBehaviour {

    public UIShopSectionPanel sectionPrefab;

   // Datos
    private ShopData _shopData;
    public ShopData shopData {
        get {
            return _shopData;
        }
        set {
            // Each assignment adds panels; panels from an earlier assignment are not removed.
            _shopData = value;
            foreach(ShopSection section in _shopData.sections) {
                // Instantiate Sections
                UIShopSectionPanel sectionInstace = Instantiate(sectionPrefab);
				sectionInstace.section = section;
				sectionInstace.transform.localScale = sectionPrefab.transform.localScale;
				sectionInstace.transform.SetParent(sectionPrefab.transform.parent, false);
				sectionInstace.gameObject.SetActive(true);
            }
        }
    }

	void Awake () {
		// Prefab cannot be visible
		sectionPrefab.gameObject.SetActive(false);
    }

}
