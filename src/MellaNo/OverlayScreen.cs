/*
 * Base for overlay screens with optional data input and hooks for the end of enter and exit
 * animations. ExitAnimationComplete fires OnAnimExitComplete.
 */
using UnityEngine;
using IxvoZo;
using System;

namespace MellaNo
{
	public abstract class OverlayScreen : FinderBaseClass
	{
		[HideInInspector]
		public OverlayScreens screenType;

		public Action OnOverlayClose;

		public Action OnOk;
		public Action OnCancel;

		public Action OnAnimExitComplete;

		public abstract void EnterScreen();
		public abstract void LeaveScreen();

		public bool animate = true;

		public void PlaySFX(AudioClip sfx)
		{
			AudioManager.Instance.PlaySFX(sfx);
		}

		public void CloseOverlay()
		{
			Utils.CheckRemoveLastNativeBackButtonOp();

			// Unlike ModalScreen, the close callback fires before ScreenManager closes the
			// overlay, while it is still open.
			if (OnOverlayClose != null)
			{
				OnOverlayClose();
			}

			// The animate flag lets a subclass close without the exit animation.
			ScreenManager.Instance.CloseOverlay(animate);
		}

		public void BringToTop()
		{
			GetComponent<RectTransform>().SetAsLastSibling();
		}

		public virtual void SetObjectData(object data)
		{

		}

		public virtual void EnterAnimationComplete()
		{
		}

		public virtual void ExitAnimationComplete()
		{
			if (OnAnimExitComplete != null)
			{
				OnAnimExitComplete();
			}
		}



	}
}
