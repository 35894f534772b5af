/*
 * Declares a callback that takes no arguments and the two popup button layouts.
 */

public delegate void NoParamCallback();

public enum DemoPopupType
{	
	OK,
	YES_NO
}
