using UnityEngine;

/// <summary>
/// Opens and closes menus and single elements through their animator's IsOpen parameter.
/// </summary>
public class MenuManager : MonoBehaviour {

	private Animator currentOpen;

	/// <summary>
	/// Opens a menu screen and closes the screen that was opened before it.
	/// </summary>
	public void PlayOpenAnimation(Animator anim) {
		if(currentOpen != null && currentOpen != anim)
			PlayStopSingleAnimaton(currentOpen);

		currentOpen = anim;
		anim.SetBool("IsOpen", true);
	}

	/// <summary>
	/// False when there is no animator or it is already open, so no opening animation will call
	/// back; true when the opening starts.
	/// </summary>
	public bool PlayOpenSingleAnimaton(Animator anim) {
		if(anim == null || anim.GetBool("IsOpen"))
			return false;

		anim.SetBool("IsOpen", true);
		return true;
	}

	public void PlayStopSingleAnimaton(Animator anim) {
		if(anim != null)
			anim.SetBool("IsOpen", false);
	}
}
