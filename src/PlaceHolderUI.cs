/*
 * Replaces this placeholder with a prefab at runtime. A prefab asset is cloned and a scene object
 * is reused. One frame-end later the object takes the placeholder's sibling slot and optionally
 * its position, rotation, scale and name. Then listeners hear about it and the placeholder
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(RectTransform))]
public class PlaceHolderUI : MonoBehaviour
{
    public delegate void LoadPlaceHolder(RectTransform prefab);
    public event LoadPlaceHolder eventLoadPlaceHolder;
    public RectTransform prefab;
    public bool clonePosition = false;
    public bool cloneRotation = false;
    public bool cloneScale = false;
    public bool cloneName = false;


    void Awake()
    {
        Load();
    }

    IEnumerator DelayAwake(RectTransform placeHolder, RectTransform obj)
    {
        // Kept hidden while waiting, so it isn't seen before it has taken the placeholder's slot.
        obj.gameObject.SetActive(false);

        yield return new WaitForEndOfFrame();

        if (clonePosition)
            obj.position = placeHolder.position;

        if (cloneRotation)
            obj.rotation = placeHolder.rotation;

        if (cloneScale)
            obj.localScale = placeHolder.localScale;

        if (cloneName)
            obj.name = placeHolder.name;

        // Taking the placeholder's sibling index keeps the object in the same layout order.
        obj.SetSiblingIndex(placeHolder.GetSiblingIndex());

        obj.gameObject.SetActive(true);

        if (eventLoadPlaceHolder != null)
        {
            eventLoadPlaceHolder(obj);
        }

        // The event fires before this object is destroyed, so listeners can still read the
        // placeholder.
        Destroy(gameObject);
    }

    bool _loaded = false;

    /// <summary>
    /// Guarded by `_loaded`, so calling it from code and from `Awake` loads only once. A missing
    /// prefab throws.
    /// </summary>
    public void Load()
    {
        if(_loaded)
        {
            return;
        }

        _loaded = true;

        RectTransform placeHolder = this.GetComponent<RectTransform>();
        if (prefab == null)
            throw new System.Exception("Prefab for " + this + " not defined!");


        RectTransform obj = null;
        
        // A prefab asset outside any scene has no scene name and is cloned. An object already in a
        // scene is moved as it is.
        if(prefab.gameObject.scene.name == null)
        {           
            obj = GameObject.Instantiate<RectTransform>(prefab);
        }
        else
        {
            obj = prefab;
        }

        obj.transform.SetParent(placeHolder.parent);

        this.StartCoroutine(this.DelayAwake(placeHolder, obj));
    }
}
