/*
 * Base for screens shown over the UI; Close calls Utils' back-button check and then
 * ScreenManager's CloseOverUI.
 */
using UnityEngine;
using IxvoZo;

namespace MellaNo
{
	public abstract class OverUIScreen : FinderBaseClass
	{
		[HideInInspector]
		public OverUIScreens screenType;

		public abstract void EnterScreen();
		public abstract void LeaveScreen();

		public void PlaySFX(AudioClip sfx)
		{
			AudioManager.Instance.PlaySFX(sfx);
		}

		public void Close()
		{
			Utils.CheckRemoveLastNativeBackButtonOp();
			ScreenManager.Instance.CloseOverUI();
		}

		public void BringToTop()
		{
			GetComponent<RectTransform>().SetAsLastSibling();
		}
	}
}
