// Stand-in for Vuforia (device camera image tracking): trackable status with its event handlers, and camera focus.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        // Continuous autofocus is refused unless the device says it has it (UNITY_CONTINUOUS_AUTOFOCUS=1).
        public bool SetFocusMode(FocusMode mode)
        {
            Console.WriteLine("[Camera] focus " + mode);
            return mode != FocusMode.FOCUS_MODE_CONTINUOUSAUTO || Environment.GetEnvironmentVariable("UNITY_CONTINUOUS_AUTOFOCUS") == "1";
        }
    }

    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    // real Vuforia: TrackableBehaviour : VuforiaMonoBehaviour : MonoBehaviour
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        static readonly List<TrackableBehaviour> live = new List<TrackableBehaviour>();
        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

        public Status CurrentStatus { get; private set; }

        void Awake()
        {
            live.RemoveAll(t => t == null);
            live.Add(this);
        }

        void OnDestroy() { live.Remove(this); }

        public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
        {
            if (!handlers.Contains(trackableEventHandler))
                handlers.Add(trackableEventHandler);
        }

        // host: the camera found or lost this target
        public void SetTracked(bool found)
        {
            var previous = CurrentStatus;
            CurrentStatus = found ? Status.TRACKED : Status.NOT_FOUND;
            if (previous == CurrentStatus)
                return;
            foreach (var handler in handlers.ToArray())
                if (!(handler is UnityEngine.Object o) || o != null)
                    handler.OnTrackableStateChanged(previous, CurrentStatus);
        }

        // host: finds the live, active target with that name; false when there is none
        public static bool Track(string targetName, bool found)
        {
            var target = live.Find(t => t != null && t.gameObject.activeInHierarchy && t.name == targetName);
            if (target == null)
                return false;
            target.SetTracked(found);
            return true;
        }
    }
}
