// A stand-in for the Unity engine: camera, renderer, material and animator, holding only their state.
using System;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public class Animator : Component
    {
        private readonly string[] _layers = { "Base Layer" };
        private readonly string[] _states = new string[1];

        public int GetLayerIndex(string layerName) => Array.IndexOf(_layers, layerName);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(_layers[layerIndex], _states[layerIndex]);

        /// <summary>What the animation controller does: puts the first layer into that state.</summary>
        public void Play(string stateName) => _states[0] = stateName;
    }

    public struct AnimatorStateInfo
    {
        private readonly string _layer;
        private readonly string _state;

        internal AnimatorStateInfo(string layer, string state)
        {
            _layer = layer;
            _state = state;
        }

        public bool IsName(string name) => name == _state || name == _layer + "." + _state;
    }
}
