/*
 * Choice of member serialization mode: opt-in, opt-out, or default.
 */
namespace FullSerializer
{
	public enum fsMemberSerialization {
		OptIn,
		OptOut,
		Default
	}
}
