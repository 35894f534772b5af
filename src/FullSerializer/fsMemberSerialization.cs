/*
 * Three member serialization modes: opt in, opt out, or the default.
 */
namespace FullSerializer {
	public enum fsMemberSerialization {
		OptIn,
		OptOut,
		Default
	}
}
