using UnityEngine;
using UnityEngine.UI;

namespace DRAVINOR.Drivers
{
    /// <summary>
    /// A driver's country: its localized name and flag, both written by the owner (TestDriver).
    /// </summary>
    public class CountryDriver : MonoBehaviour
    {
        public Text countryName;
        public Image iconCountry;
    }
}
