/*
 * Declares a delegate that receives a PRInfo, and a byte-backed enumeration of twelve modes
 * numbered consecutively from 0 to 11.
 */
namespace Velrinia.Tool.PRVerification {
	public delegate void DelegatePRActions(PRInfo pri);

	public enum VerificationMode : byte {
		Show = 0,
		Elevation = 1,
		Close = 2,
		Refresh = 3,
		Hide = 4,
		Activation = 5,
		Update = 6,
		Integrate = 7,
		Help = 8,
		Verification = 9,
		Minimize = 10,
		Maximize = 11
	}
	
}
