/*
 * Provides short DOTween UI animations: a pop-in scale, alpha fades and a scale pulse, each
 * calling an optional callback when its last stage ends.
 */
using System;
using UnityEngine;
using DG.Tweening;


namespace IxvoZo.Animations.UI{
	public class SellaFen {
		public static Tweener BlupIn(RectTransform t, float time = 0.3f, System.Action OnComplete = null){
			
			var oldPivot = new Vector2(t.pivot.x, t.pivot.y);
			var oldAnchorPos = new Vector2(t.anchoredPosition.x, t.anchoredPosition.y);
			
			//pivot
			t.pivot = new Vector2(0.5f, 0.5f);
			// Moves the pivot to the centre and shifts the anchored position so the rect does not
			// jump; pivot (0,0), size (100,50) and position (10,20) become position (60,45).
			t.anchoredPosition = new Vector2(t.anchoredPosition.x - t.sizeDelta.x*oldPivot.x + t.sizeDelta.x*t.pivot.x, t.anchoredPosition.y - t.sizeDelta.y*oldPivot.y + t.sizeDelta.y*t.pivot.y);            
			
			float lastSizeW = t.sizeDelta.x;
			float lastSizeH = t.sizeDelta.y;
			
			t.localScale = new Vector3(0.5f, 0.5f, 1);
			
			// Grows from 0.5 to 1.1 in 70% of the time, then settles to 1 in the rest (0.21s and
			// 0.09s for a time of 0.3). The returned tweener covers only the first stage, and the
			// old pivot and position are restored after the second.
			return t.DOScale(new Vector3(1.1f, 1.1f, 1.1f), time*0.7f).OnComplete(() => {
				t.DOScale(new Vector3(1f, 1f, 1f), time*0.3f).OnComplete(() => {
					//set to old
					t.pivot = oldPivot;
					t.anchoredPosition = oldAnchorPos;
					
					if(OnComplete != null){
						OnComplete();
					}
				});
			});
		}
		
		public static Tweener FadeIn(CanvasGroup cg, float time = 0.3f, System.Action OnComplete = null){
			cg.alpha = 0;
			return cg.DOFade(1, time).OnComplete(() => {
				if(OnComplete != null){
					OnComplete();
				}
			});
		}
		
		public static Tweener FadeOut(CanvasGroup cg, float time = 0.3f, System.Action OnComplete = null){
			cg.alpha = 1;
			return cg.DOFade(0, time).OnComplete(() => {
				if(OnComplete != null){
					OnComplete();
				}
			});
		}
		
		public static Tweener Pulse(Transform t, float time = 0.3f, System.Action OnComplete = null){
			float dt = time*0.5f;
			
			return t.DOScale(new Vector3(1.2f, 1.2f, 1.2f), dt).OnComplete(() => {
				t.DOScale(new Vector3(1f, 1f, 1f), dt).OnComplete(() => {
					if(OnComplete != null){
						OnComplete();
					}
				});
			});
		}
	}
}
