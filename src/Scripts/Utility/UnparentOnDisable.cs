/*
 * On disable, posts AUDIO_SOURCE_DISABLED carrying this object's AudioSource.
 */
using IXVELIX.Messages;
using UnityEngine;

public class UnparentOnDisable : MonoBehaviour
{
	private void OnDisable()
	{
		MSGer.Post((MSGS.AUDIO_SOURCE_DISABLED msg) => msg.source = GetComponent<AudioSource>());
	}
}
