using System.Collections.Generic;
using UnityEngine;

namespace IxvoZo
{
    /// <summary>
    /// Sprites by key. A key missing from the cache is loaded from Resources (keys are Resources
    /// paths such as "Sprites/Flags/IT") and kept; sprites built in code are added under their own
    /// key.
    /// </summary>
    public class SpritesCache
    {
        private static SpritesCache _instance;

        public static SpritesCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SpritesCache();
                }
                return _instance;
            }
        }

        private Dictionary<string, Sprite> _items = new Dictionary<string, Sprite>();

        public Sprite GetItemWithKey(string key)
        {
            Sprite sprite;
            if (!_items.TryGetValue(key, out sprite) || sprite == null)
            {
                sprite = Resources.Load<Sprite>(key);
                if (sprite != null)
                {
                    _items[key] = sprite;
                }
            }
            return sprite;
        }

        public void AddItemWithKey(Sprite sprite, string key)
        {
            _items[key] = sprite;
        }

        public void Flush()
        {
            _items.Clear();
        }
    }
}
