// Stand-in for the Unity engine's Animator, Animation and ParticleSystem: they hold their state
// (parameters, the state or clip last played, playing or not) and animate nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string playing;

        public void Play(string stateName)
        {
            playing = stateName;
        }

        public void PlayInFixedTime(string stateName)
        {
            playing = stateName;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

    }

    public sealed class Animation : Behaviour
    {
        public string playing;

        /// <summary>
        /// Always gives true, even with no clip of that name, unlike Unity, which gives false when
        /// the animation can't be played.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }

    public sealed class ParticleSystem : Component
    {
    }
}
