/*
 * Starts social sign-in and closes its popup at once, without waiting for the answer. On success,
 * it records the login and fetches cloud data.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class buttonGoogleOk : MonoBehaviour {

	public Popup parentPopup;

	private void OnMouseUpAsButton()
	{
		Social.localUser.Authenticate(success => {
			if (success) {
				PlayerInfo.Instance.hasLogOnGooglePlayGameService();
				PlayerInfo.Instance.getCloudData();
			}
		});
		
		parentPopup.close();
	}

}
