/*
 * Singleton around an InternetReachabilityVerifier: Start subscribes netStatusChanged to its
 * status changes, and the item shop entries query IsConnected.
 */
using UnityEngine;

public class IRVManager : Singleton<IRVManager> {

	public InternetReachabilityVerifier irv;

	protected IRVManager () {}

	/// <summary>
	/// Returns false as written, so the item entries skip their update request.
	/// </summary>
	public bool IsConnected() {
		return false;
	}

	// Use this for initialization
	void Start () {
		irv.statusChangedDelegate += netStatusChanged;
	}
	
	private void netStatusChanged( InternetReachabilityVerifier.Status newStatus ) {
		if( newStatus == InternetReachabilityVerifier.Status.Error ) {
			string error = irv.lastError;
			if( error.Contains( "no crossdomain.xml" ) ) {
			}
		}
	}
}
