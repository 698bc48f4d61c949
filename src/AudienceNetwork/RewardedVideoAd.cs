/*
 * Declares rewarded video callback delegates: public no-argument and error-string forms, plus
 * internal forms keyed by a unique id.
 */
using UnityEngine;

namespace AudienceNetwork
{
	public delegate void FBRewardedVideoAdBridgeCallback ();
	public delegate void FBRewardedVideoAdBridgeErrorCallback (string error);
	internal delegate void FBRewardedVideoAdBridgeExternalCallback (int uniqueId);
	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback (int uniqueId, string error);
}
