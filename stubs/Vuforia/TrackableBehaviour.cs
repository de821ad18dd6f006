// Stand-in for the Vuforia augmented reality tracker: a trackable (image target) that tells its
// registered handlers when the camera finds or loses it. There is no camera here; whoever drives
// the game calls SetStatus to stand for the camera finding or losing the marker.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}

	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status { NOT_FOUND, UNKNOWN, UNDEFINED, DETECTED, TRACKED, EXTENDED_TRACKED }

		readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

		public string TrackableName { get; set; } = "";
		public Status CurrentStatus { get; private set; } = Status.UNKNOWN;

		// A handler hears the current status at once, once the tracker has one.
		public void RegisterTrackableEventHandler(ITrackableEventHandler handler) {
			if (!handlers.Contains(handler)) handlers.Add(handler);
			if (CurrentStatus != Status.UNKNOWN) handler.OnTrackableStateChanged(CurrentStatus, CurrentStatus);
		}

		// The tracker's first frame: a marker the camera has not found yet is NOT_FOUND.
		void Update() {
			if (CurrentStatus == Status.UNKNOWN) SetStatus(Status.NOT_FOUND);
		}

		// The camera found (DETECTED, TRACKED, EXTENDED_TRACKED) or lost (NOT_FOUND) the marker:
		// every registered handler hears the old and the new status.
		public void SetStatus(Status newStatus) {
			Status previous = CurrentStatus;
			CurrentStatus = newStatus;
			foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
		}
	}
}
