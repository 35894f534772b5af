/*
 * The ad networks the app can choose among, numbered 0 to 2.
 */
namespace Caltevia.Utils {
	public enum AdsProvider {
		Aerserv,
		AdMob,
		Chartboost,
	};
}
