// Stand-in for the InternetReachabilityVerifier plug-in: no network check is made. A frame after the status
// differs from the answer (PendingVerification, or a change of SimulateOffline) it moves to NetVerified, or to
// Error while a test has set SimulateOffline, and calls statusChangedDelegate.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status { PendingVerification, NetVerified, Error }

	public delegate void StatusChangedDelegate(Status newStatus);

	public static bool SimulateOffline;

	public StatusChangedDelegate statusChangedDelegate;

	public Status status { get; set; }

	bool checking;

	public void Update()
	{
		Status answer = SimulateOffline ? Status.Error : Status.NetVerified;
		if (status == answer)
		{
			checking = false;
			return;
		}
		// The check takes one frame: it starts on this one and answers on the next.
		if (!checking)
		{
			checking = true;
			return;
		}
		checking = false;
		status = answer;
		if (statusChangedDelegate != null)
			statusChangedDelegate(status);
	}
}
