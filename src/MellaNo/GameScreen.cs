/*
 * Base for full screens: subclasses implement entering, leaving, refreshing and data input, then
 * call _Transition and _Exit when their exit animation reaches those points. _Exit fires OnClose,
 * then either unregisters and destroys the object or only deactivates it, depending on
 * destroyIfLoaded.
 */
using UnityEngine;
using IxvoZo;
using UnityEngine.UI;
using System;

namespace MellaNo
{
	public abstract class GameScreen : FinderBaseClass, IBackable
	{
		/// <summary>
		/// Subclasses use this as the delay before calling _Transition when leaving.
		/// </summary>
		public const float ANIMATION_TIME = 0.5f;

		public bool destroyIfLoaded = true;

		protected Image _baseImage;

		[HideInInspector]
		public GameScreens screenType;

		public Action OnClose;
		public Action OnTransition;

		public abstract void EnterScreen();
		public abstract void LeaveScreen(GameScreens newOne);
		public abstract void Refresh();
		public abstract void SetObjectData(object data);

		public void PlaySFX(AudioClip sfx)
		{
			AudioManager.Instance.PlaySFX(sfx);
		}

		public virtual void Back()
		{
		}

		protected void _Exit()
		{
			if (OnClose != null)
			{
				OnClose();
			}

			if (destroyIfLoaded)
			{
				ScreenManager.Instance.RemoveScreenLoaded(screenType);
				Destroy(gameObject);
			}
			else
			{
				gameObject.SetActive(false);
			}


		}

		protected void _Transition()
		{
			if (OnTransition != null)
			{
				OnTransition();
			}
		}

		protected virtual void Awake()
		{

		}
	}
}
