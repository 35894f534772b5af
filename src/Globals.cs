/*
 * A single static object, created once, that code locks on around MIDI event data.
 */
using UnityEngine;
using UnityEngine.UI;

using CSharpSynth.Banks.Fm;
using CSharpSynth;



#region Global

public static class Globals
{
	public static object midiEventsLock = new object();
}
#endregion
