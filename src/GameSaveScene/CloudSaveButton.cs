/*
 * Hides the cloud save button at once when a game service is already in use, or later when
 * OnDontTryToLogOnAgain fires; clicking it calls AttemptConnection.
 */
using UnityEngine;

public class CloudSaveButton : MonoBehaviour
{
	public void Awake()
	{
		if (GameServiceAndCloudInitializer.UsingGameService)
		{
			this.DisableButton();
		}
		else
		{
			GameServiceAndCloudInitializer.OnDontTryToLogOnAgain += DisableButton;
		}
	}
	public void OnDestroy()
	{
		GameServiceAndCloudInitializer.OnDontTryToLogOnAgain -= DisableButton;
	}
	public void DisableButton()
	{
		this.gameObject.SetActive(false);
	}

	public void OnClick()
	{
		GameServiceAndCloudInitializer.AttemptConnection();
	}
}
