/*
 * Base for modal screens, which subclasses fill in with enter, leave and data methods.
 * DismissModal calls Utils' back-button check, then ScreenManager's DismissModal(true), and fires
 * OnModalDismiss last.
 */
using UnityEngine;
using IxvoZo;
using System;

namespace MellaNo
{
	public abstract class ModalScreen : FinderBaseClass
	{
		[HideInInspector]
		public ModalScreens screenType;

		public Action OnModalDismiss;

		public Action OnOk;
		public Action OnCancel;

		public abstract void EnterScreen();
		public abstract void LeaveScreen();
		public abstract void SetObjectData(object data);

		public void PlaySFX(AudioClip sfx)
		{
			AudioManager.Instance.PlaySFX(sfx);
		}

		public virtual void DismissModal()
		{
			Utils.CheckRemoveLastNativeBackButtonOp();
			ScreenManager.Instance.DismissModal(true);

			if (OnModalDismiss != null)
			{
				OnModalDismiss();
			}
		}

		public void BringToTop()
		{
			// Moving to the last sibling draws this screen above its UI siblings; it needs a
			// RectTransform.
			GetComponent<RectTransform>().SetAsLastSibling();
		}



	}
}
