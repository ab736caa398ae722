// Stand-in for ModelShark.TooltipTrigger (the ProTips tooltip asset), written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ModelShark
{
    /// <summary>
    /// Popup shows the tooltip as an active child "Tooltip" of this object, holding one child Text
    /// per SetText parameter (named after it). It closes after its duration, unless staysOpen, or on
    /// ClosePopup; closing destroys it and raises OnPopupClose.
    /// </summary>
    public class TooltipTrigger : MonoBehaviour
    {
        public TooltipStyle tooltipStyle;
        public int minTextWidth;
        public int maxTextWidth;
        public bool staysOpen;
        public Action OnPopupClose;

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        private GameObject _popup;
        private float _closeTime;

        public void SetText(string parameterName, string text)
        {
            _texts[parameterName] = text;
        }

        public void Popup(float duration, GameObject triggeredBy)
        {
            if (_popup != null)
            {
                Destroy(_popup);
            }
            _popup = new GameObject("Tooltip");
            _popup.transform.SetParent(transform, false);
            foreach (KeyValuePair<string, string> text in _texts)
            {
                var field = new GameObject(text.Key);
                field.transform.SetParent(_popup.transform, false);
                field.AddComponent<Text>().text = text.Value;
            }
            _closeTime = Time.time + duration;
        }

        public void ClosePopup()
        {
            if (_popup == null)
            {
                return;
            }
            Destroy(_popup);
            _popup = null;
            if (OnPopupClose != null)
            {
                OnPopupClose();
            }
        }

        private void Update()
        {
            if (_popup != null && !staysOpen && Time.time >= _closeTime)
            {
                ClosePopup();
            }
        }
    }
}
