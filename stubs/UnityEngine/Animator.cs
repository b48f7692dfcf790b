// Stand-in for the Unity engine (not Unity): Animator that keeps its state and fires declared animation-end events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class Clip { public float length; public string endEvent; }

        Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        public float speed = 1f;
        [NonSerialized] public string currentState;
        [NonSerialized] Clip pending;
        [NonSerialized] float elapsed;

        // Host: when told to Play/CrossFade `state`, after `length`/speed seconds of loop time
        // call `endEvent` (if not null) on every MonoBehaviour of this GameObject.
        public void AddClip(string state, float length, string endEvent)
        {
            clips[state] = new Clip { length = length, endEvent = endEvent };
        }

        public void Play(string stateName)
        {
            currentState = stateName;
            clips.TryGetValue(stateName, out pending);
            elapsed = 0;
        }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName); }
        public void StopPlayback() { }

        internal void Tick(float dt)
        {
            if (pending == null || speed <= 0) return;
            elapsed += dt * speed;
            if (elapsed < pending.length) return;
            var ev = pending.endEvent;
            pending = null;
            if (ev != null) Host.SendMessage(gameObject, ev);
        }

        internal void CopyClips(Animator from)
        {
            clips = new Dictionary<string, Clip>(from.clips);
        }
    }
}
