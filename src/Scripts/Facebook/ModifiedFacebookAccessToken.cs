/*
 * Copies a Facebook SDK AccessToken into plain fields marked [SaveLocal] so the token can be
 * stored, and GetAccessToken builds a new AccessToken from those fields.
 */
using Facebook.Unity;
using FullSerializer;
using System;
using System.Collections.Generic;
using System.Linq;
[fsObject(VersionString = "1", MemberSerialization = fsMemberSerialization.OptIn)]
[Serializable]
public class ModifiedFacebookAccessToken
{
	[SaveLocal]
	public DateTime expirationTime;

	[SaveLocal]
	public DateTime? lastRefresh;

	[SaveLocal]
	public List<string> permissions;

	[SaveLocal]
	public string tokenString;

	[SaveLocal]
	public string userId;

	[SaveLocal]
	public bool longLived;

	/// <summary>
	/// A token whose expiry equals the current UTC time already counts as expired.
	/// </summary>
	public bool IsExpired => expirationTime <= DateTime.UtcNow;

	public ModifiedFacebookAccessToken()
	{
	}

	public ModifiedFacebookAccessToken(AccessToken accessToken, bool longLived)
	{
		tokenString = accessToken.TokenString;
		expirationTime = accessToken.ExpirationTime;
		// ToList copies the permissions into a new list, so later changes to the SDK token's
		// collection do not reach this one.
		permissions = accessToken.Permissions.ToList();
		userId = accessToken.UserId;
		lastRefresh = accessToken.LastRefresh;
		this.longLived = longLived;
	}

	public AccessToken GetAccessToken()
	{
		return new AccessToken(tokenString, userId, expirationTime, permissions, lastRefresh);
	}
}
