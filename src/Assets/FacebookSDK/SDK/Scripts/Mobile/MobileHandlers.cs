/*
 * Declares the mobile-only callback contracts. One interface receives each completed call as a raw
 * string message, and the other receives it as a ResultContainer. Each adds app invites, deferred
 * app links and access-token refresh to its base interface.
 */
namespace Facebook.Unity.Mobile
{
	internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler {
		void OnAppInviteComplete(string message);

		void OnFetchDeferredAppLinkComplete(string message);

		void OnRefreshCurrentAccessTokenComplete(string message);
	}

	internal interface IMobileFacebookResultHandler : IFacebookResultHandler {
		void OnAppInviteComplete(ResultContainer resultContainer);

		void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

		void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
	}
}
