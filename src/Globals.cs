/*
 * A single static object, created once, that code locks on around MIDI event data.
 */
using UnityEngine;
using UnityEngine.UI;

using CSSynth.Banks.Fm;
using CSSynth;



#region Global

public static class Globals
{
	public static object midiEventsLock = new object();
}
#endregion
