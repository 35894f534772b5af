/*
 * A component of the FM bank that turns one double into another through doProcess.
 */
namespace CSharpSynth.Banks.Fm {
	public interface IFMComponent {
		double doProcess(double value);
	}
}
