/*
 * The six kinds of value a JSON value can hold, with String as 0.
 */
namespace Boomlagoon.JSON {
	public enum JSONValueType {
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}
}
