/*
 * Enumerations that pick how a queue or a single audio entry is played.
 */
namespace IXVELIX.Audio
{
	public enum PlayQueueType {
		Sequence,
		RandomSequence
	}

	public enum PlayType {
		Loop,
		RandomSequence
	}
}
